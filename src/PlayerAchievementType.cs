/// <summary>
/// 成就ID for AchievementManager.SetAchiProgress.
/// </summary>
public static class PlayerAchievementType
{
    public const int FirstDress2Nest = 120401;  // 解锁装扮
}
