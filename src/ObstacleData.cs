using System;

[Serializable]
public class ObstacleData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引ID")]    
    public  int id; 
    /// <summary>
    ///怪物名    
    /// </summary>
    [ColumnMapping("怪物名")]    
    public  string name; 
    /// <summary>
    ///基础攻击力    
    /// </summary>
    [ColumnMapping("基础攻击力")]    
    public  int attack; 
    /// <summary>
    ///基础血量    
    /// </summary>
    [ColumnMapping("基础血量")]    
    public  int hp; 
    /// <summary>
    ///怪物模型    
    /// </summary>
    [ColumnMapping("怪物模型")]    
    public  string modelName; 
    /// <summary>
    ///怪物头像图片    
    /// </summary>
    [ColumnMapping("怪物icon")]    
    public  string iconName; 
    /// <summary>
    ///死亡分数    
    /// </summary>
    [ColumnMapping("掉落分数")]    
    public  int scores; 
    /// <summary>
    ///掉落ID    
    /// </summary>
    [ColumnMapping("掉落ID")]    
    public  int dropId;    
    /// <summary>
    ///入场行为类型    
    /// </summary>
    [ColumnMapping("入场行为类型")]    
    public  int entry_type; 
    /// <summary>
    ///入场触发范围    
    /// </summary>
    [ColumnMapping("入场触发范围（米）")]    
    public  int entry_range; 
    /// <summary>
    ///警戒行为类型    
    /// </summary>
    [ColumnMapping("警戒行为类型")]    
    public  int warning_type; 
    /// <summary>
    ///警戒触发范围    
    /// </summary>
    [ColumnMapping("警戒触发范围（米）")]    
    public  int warning_range; 
    /// <summary>
    ///移动速度    
    /// </summary>
    [ColumnMapping("移动速度")]    
    public  int moveSpeed; 
    /// <summary>
    ///自转速度(度/秒)    
    /// </summary>
    [ColumnMapping("自转速度（度/秒）")]    
    public  int rotateSpeed;
    /// <summary>
    ///警戒行为持续时间   
    /// </summary>
    [ColumnMapping("警戒行为持续时间（毫秒）")]    
    public  int continueTime;  



}
