/// <summary>
/// 道具大类 as Pad_GameBuff compares it with a buff's item type: the two attribute bonuses of itemType.
/// </summary>
public enum ItemBigType
{
    attributeAdditionPercent = (int)itemType.ADD_ATTRIBUTE_ADDITION,
    attributeAdditionValue = (int)itemType.ADD_PET_ATTRIBUTE_ADDITION,
}
