using System;

[Serializable]
public class TipsData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引ID")]    
    public  int index; 
    /// <summary>
    ///提示内容    
    /// </summary>
    [ColumnMapping("游戏提示")]    
    public  string tip_text;

}
