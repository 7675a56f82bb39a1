/// <summary>
/// 新手引导大步骤, as indexes of NoviceGuide's big-step array (IsUnusedBigStep).
/// </summary>
public enum NoviceGuideConst
{
    GetNests = 0,   // 第一次孵化 (TEACH_CHONGCHONGWO)
    CUSTOMA = 4,    // the nest guide from step 36 (TEACH_FOOD)
}
