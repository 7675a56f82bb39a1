using System;

[Serializable]
public class MapDifficultData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引ID")]    
    public  int index; 
    /// <summary>
    ///第1个    
    /// </summary>
    [ColumnMapping("第1个")]    
    public  int difficult_1; 
    /// <summary>
    ///第2个    
    /// </summary>
    [ColumnMapping("第2个")]    
    public  int difficult_2; 
    /// <summary>
    ///第3个    
    /// </summary>
    [ColumnMapping("第3个")]    
    public  int difficult_3; 
    /// <summary>
    ///第4个    
    /// </summary>
    [ColumnMapping("第4个")]    
    public  int difficult_4; 
    /// <summary>
    ///第5个    
    /// </summary>
    [ColumnMapping("第5个")]    
    public  int difficult_5; 
    /// <summary>
    ///第6个    
    /// </summary>
    [ColumnMapping("第6个")]    
    public  int difficult_6; 
    /// <summary>
    ///第7个    
    /// </summary>
    [ColumnMapping("第7个")]    
    public  int difficult_7; 
    /// <summary>
    ///第8个    
    /// </summary>
    [ColumnMapping("第8个")]    
    public  int difficult_8; 
    /// <summary>
    ///第9个    
    /// </summary>
    [ColumnMapping("第9个")]    
    public  int difficult_9; 
    /// <summary>
    ///第10个    
    /// </summary>
    [ColumnMapping("第10个")]    
    public  int difficult_10; 
    /// <summary>
    ///阵型难度表用处  
    /// </summary>
    [ColumnMapping("阵型难度表用处")]    
    public  int type; 

    public int[] difficultArray =new int[10];

}
