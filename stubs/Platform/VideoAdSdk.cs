// Stands in for the rewarded video SDK: a video is always ready and is reported as watched.
using System;

public static class VideoAdSdk
{
    public static void Cache(Action<string> done)
    {
        done("success");
    }

    public static void Show(Action<string> done)
    {
        done("success");
    }
}
