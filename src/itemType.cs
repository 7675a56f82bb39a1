/// <summary>
/// 道具buff类型 (ItemData.itemType), numbered as BuffManager's header lists them.
/// </summary>
public enum itemType
{
    ADD_BULLET = 1,                 // 子弹变化
    ADD_RECOVERY_HP = 2,            // 复活回复
    ADD_INVINCIBLE = 3,             // 无敌一段时间
    ADD_IMMEDIATE_GET = 4,          // 新增收益
    ADD_SCENE_JUMP = 5,             // 场景传送
    ADD_ATTRIBUTE_ADDITION = 6,     // 属性加成
    ADD_PET_ATTRIBUTE_ADDITION = 7, // 宠物的属性加成
    ADD_SPEED = 8,                  // 移动速度加成
}
