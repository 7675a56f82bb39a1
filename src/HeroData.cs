using System;

[Serializable]
public class HeroData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引")]    
    public int index;
    /// <summary>
    ///名称    
    /// </summary>
    [ColumnMapping("名称")]    
    public string name; 
    /// <summary>
    ///头像图片资源    
    /// </summary>
    [ColumnMapping("头像图片资源")]    
    public string head_icon_name;
    /// <summary>
    ///卡牌图片资源    
    /// </summary>
    [ColumnMapping("卡牌图片资源")]    
    public string knight_icon_name; 
    /// <summary>
    ///模型资源定位    
    /// </summary>
    [ColumnMapping("角色模型资源")]    
    public string mode_name;
    /// <summary>
    ///模型蛋壳资源定位    
    /// </summary>
    [ColumnMapping("角色蛋模型资源")]    
    public string mode_egg_name;
    /// <summary>
    /// 模型蛋壳材质资源
    /// </summary>
    [ColumnMapping("角色蛋贴图资源")]    
    public string mode_egg_material;
    /// <summary>
    ///最大等级    
    /// </summary>
    [ColumnMapping("最大等级")]    
    public int max_level;
    /// <summary>
    ///初始攻击力    
    /// </summary>
    [ColumnMapping("初始攻击")]    
    public int attack;
    /// <summary>
    ///初始血量    
    /// </summary>
    [ColumnMapping("初始血量")]    
    public int hp;
    /// <summary>
    ///攻击成长值    
    /// </summary>
    [ColumnMapping("攻击成长值")]    
    public int grow_attack;
    /// <summary>
    ///血量成长值    
    /// </summary>
    [ColumnMapping("血量成长值")]    
    public int grow_hp;    
    /// <summary>
    ///基础移动速度
    /// </summary>
    [ColumnMapping("移动速度（米/秒）")]    
    public float speed;
    /// <summary>
    ///每次攻击相对于动作延迟
    /// </summary>
    [ColumnMapping("每次攻击相对于动作延迟（毫秒）")]    
    public int attack_delay;
    /// <summary>
    ///攻击间隔
    /// </summary>
    [ColumnMapping("攻击间隔（毫秒）")]    
    public float attackSpace;
    /// <summary>
    ///子弹ID    
    /// </summary>
    [ColumnMapping("初始子弹索引")]    
    public int bullet_id;
    /// <summary>
    ///初始必杀技ID    
    /// </summary>
    [ColumnMapping("必杀技索引")]    
    public int skill_id;    

}
