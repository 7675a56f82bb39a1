using System;

[Serializable]
public class EnemyData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引ID")]    
    public  int index; 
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
    public  string model_name; 
    /// <summary>
    ///怪物头像图片    
    /// </summary>
    [ColumnMapping("怪物icon")]    
    public  string enemy_icon; 
    /// <summary>
    ///血量条纵轴距离    
    /// </summary>
    [ColumnMapping("血条偏移（米）")]    
    public  int hp_offset; 
    /// <summary>
    ///每次攻击相对于动作延迟
    /// </summary>
    [ColumnMapping("每次攻击相对于动作延迟（毫秒）")]    
    public  int attack_delay; 
    /// <summary>
    ///攻击间隔
    /// </summary>
    [ColumnMapping("攻击间隔（毫秒）")]    
    public  int attack_space; 
    /// <summary>
    ///死亡分数    
    /// </summary>
    [ColumnMapping("掉落分数")]    
    public  int score; 
    /// <summary>
    ///技能ID    
    /// </summary>
    [ColumnMapping("技能ID")]    
    public  int skill_id; 
    /// <summary>
    ///掉落ID    
    /// </summary>
    [ColumnMapping("掉落ID")]    
    public  int drop_id; 
    /// <summary>
    ///子弹ID    
    /// </summary>
    [ColumnMapping("子弹ID")]    
    public  int bullet_id; 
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
    ///跑道横向定点位置
    /// </summary>
    [ColumnMapping("跑道横向定点位置")]    
    public  int run_point; 
    /// <summary>
    ///移动速度    
    /// </summary>
    [ColumnMapping("移动速度")]    
    public  int speed; 
    /// <summary>
    ///移动时间（毫秒）    
    /// </summary>
    [ColumnMapping("移动时间（毫秒）")]    
    public  int speed_time; 
    /// <summary>
    ///攻击行为类型    
    /// </summary>
    [ColumnMapping("攻击行为类型")]    
    public  int attack_type;     
    /// <summary>
    ///攻击触发范围（米）    
    /// </summary>
    [ColumnMapping("攻击触发范围（米）")]    
    public  int attack_range; 
}
