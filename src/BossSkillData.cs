using System;

/// <summary>
/// Boos技能表
/// </summary>
[System.Serializable]
public class BossSkillData  {

    /// <summary>
    /// 技能索引
    /// </summary>
    [ColumnMapping("技能索引")]
    public int index;

    /// <summary>
    /// 技能名
    /// </summary>
    [ColumnMapping("技能名")]
    public string skill_name;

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
    /// 技能脚本类型
    /// </summary>
    [ColumnMapping("技能脚本类型")]
    public int skill_type;

    /// <summary>
    /// 是否追击
    /// </summary>
    [ColumnMapping("是否追击")]
    public int isPursuit;

    /// <summary>
    /// 是否预警
    /// </summary>
    [ColumnMapping("是否预警")]
    public int isWarning;

    /// <summary>
    /// 预警时间（毫秒）
    /// </summary>
    [ColumnMapping("预警时间（毫秒）")]
    public int warnTime;

    /// <summary>
    /// 伤害系数
    /// </summary>
    [ColumnMapping("伤害系数（万分比）")]
    public int attackRate;

    /// <summary>
    /// 技能效果持续时间
    /// </summary>
    [ColumnMapping("技能效果持续时间（毫秒）")]
    public int continuedTime;

    /// <summary>
    /// 召唤普通怪物ID
    /// </summary>
    [ColumnMapping("召唤普通怪物ID")]
    public string mosterArray;

    /// <summary>
    /// 技能冷却时间（毫秒）
    /// </summary>
    [ColumnMapping("技能冷却时间（毫秒）")]
    public int skill_cd;

}
