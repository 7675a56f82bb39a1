using System;

[Serializable]
public class SkillData 
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("技能索引")]    
    public int index;

    /// <summary>
    /// 名称    
    /// </summary>
    [ColumnMapping("技能名称")]    
    public string name;

    /// <summary>
    /// 技能描述
    /// </summary>
    [ColumnMapping("技能描述")]    
    public string skill_info;

    /// <summary>
    /// 技能icon
    /// </summary>
    [ColumnMapping("技能icon")]    
    public string skill_icon;
    /// <summary>
    /// 技能类型
    /// </summary>
    [ColumnMapping("技能类型")]    
    public int skill_type;

    /// <summary>
    /// 前置条件
    /// </summary>
    [ColumnMapping("前置条件")]    
    public int front_condition;

    /// <summary>
    /// 前置持续特效
    /// </summary>
    [ColumnMapping("前置持续特效")]    
    public string front_continued_effect;

    /// <summary> 
    /// 前置一次特效
    /// </summary>
    [ColumnMapping("前置一次特效")]    
    public string front_once_effect;

    /// <summary>
    /// 条件1血量（万分比）
    /// </summary>
    [ColumnMapping("条件1血量（万分比）")]    
    public float front_hp;


    /// <summary>
    /// 移动速度
    /// </summary>
    [ColumnMapping("移动速度")]    
    public float speed;

    /// <summary>
    /// 伤害范围（米）
    /// </summary>
    [ColumnMapping("技能伤害范围")]    
    public int skill_injrned_range;

    /// <summary>
    /// 技能CD
    /// </summary>
    [ColumnMapping("技能CD（毫秒）")]    
    public int cooldown;

    /// <summary>
    /// 道具ID
    /// </summary>
    [ColumnMapping("道具ID")]    
    public int item_id;


}
