/// <summary>
/// 障碍物类型 (ObstacleData.entry_type).
/// </summary>
public enum ObstacleType
{
    /// <summary>
    /// No member is zero, so a default ObstacleType matches no obstacle kind.
    /// </summary>
    Cast = 1,
    DropRock = 2,
    Fire = 3,
    Barrier = 4,
    Garden_Barrier = 5,
    Mushroom = 6,
    Can = 7,
    Barricade = 8,
}
