// Stands in for the rewarded video SDK: a video is always ready (unless a test sets CacheResult) and is reported as watched.
using System;

public static class VideoAdSdk
{
    public static string CacheResult = "success";

    public static void Cache(Action<string> done)
    {
        done(CacheResult);
    }

    public static void Show(Action<string> done)
    {
        done("success");
    }
}
