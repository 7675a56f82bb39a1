using System;

[Serializable]
public class MaterialPropsData
{
    /// <summary>
    /// 材料道具索引    
    /// </summary>
    [ColumnMapping("材料道具索引")]    
    public  int ItemIndex; 
    /// <summary>
    ///材料名    
    /// </summary>
    [ColumnMapping("材料名")]    
    public string MaterialName; 
    /// <summary>
    ///材料描述    
    /// </summary>
    [ColumnMapping("材料描述")]    
    public string MaterialDescription;
    /// <summary>
    ///材料icon    
    /// </summary>
    [ColumnMapping("材料icon")]    
    public string MaterialIcon;  

}
