public enum Gender
{
    /// 未知
    UNKNOW = 0,

    /// 男
    MALE = 1,

    /// 女
    FEMALE = 2
};
