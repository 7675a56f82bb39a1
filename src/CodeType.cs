public enum CodeType
{
    /// <summary>
    /// 空
    /// </summary>
    Empty = 0,
    /// <summary>
    /// 不正确
    /// </summary>
    InCorrect = 1,
    /// <summary>
    /// 已过期
    /// </summary>
    OutOfDate = 2,
    /// <summary>
    /// 已领取
    /// </summary>
    HasGet = 3,
    /// <summary>
    /// 领取成功
    /// </summary>
    Success = 4,
};
