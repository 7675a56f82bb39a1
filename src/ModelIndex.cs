/// <summary>
/// Boss AI 组 (BossBase.SetAI takes 1..4).
/// </summary>
public enum ModelIndex
{
    kIndex1 = 1,
    kIndex3 = 3,
}
