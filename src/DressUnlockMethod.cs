/// <summary>
/// 装扮获取方式 (FashionData.GetType01 / getType02).
/// </summary>
public enum DressUnlockMethod
{
    jewelWeight = 0,        // none
    blueJewelWeigh = 1,     // 钻石购买
    goldJewelWeigh = 2,     // 金币
    Advance = 3,            // 商城
    levelUp = 4,            // 去冒险
    old = 5,                // 只有描述
}
