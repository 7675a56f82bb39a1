public enum TeachStepType
{
    TEACH_NULL = -1,

    TEACH_CHONGCHONGWO = 1,			//抽取宠物

    TEACH_BATTLE = 2,			//进入战斗
    TEACH_FIGHTING = 3,			//战斗中
    TEACH_PET = 4,			//宠物选择
    TEACH_FOOD = 5,			//食物选择

    TEACH_FUHUA_YELLOW = 6,			//复活引导
};

/// <summary>
/// Command 2037   操作item用户道具类别：1.金币 2.钻石 3.体力 4.食物 5.养成（时装）【6.合成碎片】
/// </summary>
public enum ItemType
{
    none = 0,
    coin = 1,
    diamond = 2,
    physical_strength = 3,
    food = 4,
    Fashion = 5,
    Chip = 6,
    zhanqiandaoju = 7,
};
