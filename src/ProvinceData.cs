using System;

[Serializable]
public class ProvinceData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引ID")]    
    public  int index; 
    /// <summary>
    ///省份码    
    /// </summary>
    [ColumnMapping("省识别码")]    
    public  string provinceCode; 
    /// <summary>
    ///省份名称    
    /// </summary>
    [ColumnMapping("省份")]    
    public  string province; 



}
