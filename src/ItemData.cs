using UnityEngine;

public class ItemData
{
    /// <summary>
    /// 道具ID
    /// </summary>
    [ColumnMapping("道具ID")]    
    public int itemID;

    /// <summary>
    /// 道具名称
    /// </summary>
    [ColumnMapping("道具名称")]    
    public string itemName;

    /// <summary>
    /// 道具类型
    /// </summary>
    [ColumnMapping("道具类型")]    
    public int itemType;

    /// <summary>
    /// 道具描述
    /// </summary>
    [ColumnMapping("道具描述")]    
    public string itemDesc;

    /// <summary>
    /// 道具资源
    /// </summary>
    [ColumnMapping("道具模型资源")]    
    public string modelAssetsName;

    /// <summary>
    /// 是否显示BUFFicon
    /// </summary>
    [ColumnMapping("是否显示BUFFicon")]    
    public int isShowBuff;
    
    /// <summary>
    /// BUFFicon资源
    /// </summary>
    [ColumnMapping("BUFFicon资源")]    
    public string iconName;


    /// <summary>
    /// 持续时间（秒）
    /// </summary>
    [ColumnMapping("持续时间(秒)")]    
    public int continueSeconds;


    /// <summary>
    /// 子弹类型
    /// </summary>
    [ColumnMapping("子弹类型")]    
    public int bulletType;

    /// <summary>
    /// 恢复HP
    /// </summary>
    [ColumnMapping("恢复HP(万分比)")]    
    public int recoverHP;
    
    /// <summary>
    /// 道具对象
    /// </summary>
    [ColumnMapping("道具对象")]    
    public int targetType;

    /// <summary>
    /// 道具HP
    /// </summary>
    [ColumnMapping("道具HP")]    
    public int itemHP;

    /// <summary>
    /// 速度倍数
    /// </summary>
    [ColumnMapping("速度倍数")]    
    public int speedTimes;

    /// <summary>
    /// 立即获得类型
    /// </summary>
    [ColumnMapping("立即获得类型")]    
    public int immediateGetType;
    
    /// <summary>
    /// 立即获得数值
    /// </summary>
    [ColumnMapping("立即获得数值")]    
    public int immediateGetNumb;

    /// <summary>
    /// 数值加成类型（2代表攻击）
    /// </summary>
    [ColumnMapping("数值加成类型")]    
    public int attributeAdditionType;

    /// <summary>
    /// 加成数值（万份比）
    /// </summary>
    [ColumnMapping("加成数值（万分比）")]    
    public int attributeAdditionPer;
}
