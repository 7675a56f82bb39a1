using System;

[Serializable]
public class DropData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引ID")]    
    public  int        index; 
    /// <summary>
    ///掉落ID    
    /// </summary>
    [ColumnMapping("掉落ID")]    
    public  int        drop_id; 
    /// <summary>
    ///掉落类型 0道具，1碎片，2金币，3钻石，4药品， 碎片为从碎片第一个道具开始掉落，多个碎片需要分别列出    
    /// </summary>
    [ColumnMapping("掉落类型")]    
    public  int        drop_type; 
    /// <summary>
    ///掉落数据类型 0为随机数量随机ID，1为随机数量指定ID，2为指定数量指定ID    
    /// </summary>
    [ColumnMapping("掉落数据类型")]    
    public  int        data_type; 
    /// <summary>
    ///碎片道具ID    
    /// </summary>
    [ColumnMapping("碎片道具ID")]    
    public  int        fragment_id; 
    /// <summary>
    ///掉落数量    
    /// </summary>
    [ColumnMapping("掉落数量")]    
    public  int        num_min;
    /// <summary>
    ///最大随机数量    
    /// </summary>
    [ColumnMapping("最大随机数量")]    
    public  int        num_max; 
    /// <summary>
    ///万分之一概率    
    /// </summary>
    [ColumnMapping("掉落区间1")]    
    public  int        drop_min; 
    /// <summary>
    ///万分之一概率    
    /// </summary>
    [ColumnMapping("掉落区间2")]    
    public  int        drop_max; 

}
