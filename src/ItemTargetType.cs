/// <summary>
/// 道具作用目标 (ItemData.targetType).
/// </summary>
public enum ItemTargetType
{
    Self = 1,   // the hero who picks it up
}
