using System;

/// <summary>
/// 子弹表
/// </summary>
[System.Serializable]
public class BulletData  {
    /// <summary>
    /// 索引 
    /// </summary>
    [ColumnMapping("索引")]
    public int index;

    /// <summary>
    /// 英雄索引 
    /// </summary>
    [ColumnMapping("英雄索引")]
    public int hero_index;

    /// <summary>
    /// 子弹类型 
    /// </summary>
    [ColumnMapping("子弹类型")]
    public int bullet_type;

    /// <summary>
    /// 子弹模型资源 
    /// </summary>
    [ColumnMapping("子弹模型资源")]
    public string bullet_model;

    /// <summary>
    /// 子弹碰撞特效资源 
    /// </summary>
    [ColumnMapping("子弹碰撞特效资源")]
    public string bullet_boom_model;

    /// <summary>
    /// 子弹属性 
    /// </summary>
    [ColumnMapping("子弹属性")]
    public int bullet_Attribute;

    /// <summary>
    /// 子弹轨迹 
    /// </summary>
    [ColumnMapping("子弹轨迹")]
    public int launch_type;

    /// <summary>
    /// 子弹大小（万分比） 
    /// </summary>
    [ColumnMapping("子弹大小（万分比）")]
    public float bullet_size;

    /// <summary>
    /// 子弹波数 
    /// </summary>
    [ColumnMapping("子弹波数")]
    public int wave_num;

    /// <summary>
    /// 每波子弹数量 
    /// </summary>
    [ColumnMapping("每波子弹数量")]
    public int wave_bullet_num;

    /// <summary>
    /// 每波子弹延迟时间 
    /// </summary>
    [ColumnMapping("每波子弹延迟时间（毫秒）")]
    public float wave_time;

    /// <summary>
    /// 子弹间最大角度 
    /// </summary>
    [ColumnMapping("子弹间最大角度")]
    public float bullet_max_angle;

    /// <summary>
    /// 子弹速度
    /// </summary>
    [ColumnMapping("子弹速度")]
    public int speed;

    /// <summary>
    /// 生命周期（毫秒）
    /// </summary>
    [ColumnMapping("生命周期（毫秒）")]
    public float life_time;

    /// <summary>
    /// 子弹范围
    /// </summary>
    [ColumnMapping("子弹范围（万分比）")]
    public float collision_size;

    /// <summary>
    /// 伤害系数
    /// </summary>
    [ColumnMapping("伤害系数（万分比）")]
    public float hurt_per;

}
