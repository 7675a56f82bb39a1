using System;

/// <summary>
/// 本地时间. GetLoacalSecond answers milliseconds since 1970 (PhysicalStrengthTimer divides by 1000).
/// </summary>
public class GlobalTime
{
    public static readonly GlobalTime Instance = new GlobalTime();

    public static GlobalTime GetInstance()
    {
        return Instance;
    }

    public long GetLoacalSecond()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
