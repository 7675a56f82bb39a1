public enum PayResult
{
    /// <summary>
    /// 支付成功
    /// </summary>
    kPaySuccess = 0,
    /// <summary>
    /// 支付失败
    /// </summary>
    kPayFail,
    /// <summary>
    /// 取消支付
    /// </summary>
    kPayCancel,
    /// <summary>
    /// 支付币不足
    /// </summary>
    kPayNotEnoughCurrency,
    /// <summary>
    /// 支付道具超出上限
    /// </summary>
    kPayItemOverflow,
    /// <summary>
    /// 支付网络错误
    /// </summary>
    kPayNetworkError,
    /// <summary>
    /// 支付信息道具计费点缺失
    /// </summary>
    kPayProductionInforIncomplete,
    /// <summary>
    /// 正在支付
    /// </summary>
    kPayNowPaying,
};
