using System;

[Serializable]
public class PropData
{
    /// <summary>
    /// 索引    
    /// </summary>
    [ColumnMapping("索引")]    
    public  int index; 
    /// <summary>
    ///道具名    
    /// </summary>
    [ColumnMapping("道具名")]    
    public  int prop_name; 

}
