// Stands in for the share SDK (chat friends and moments): a share is reported as sent.
using System;

public enum UMPlatform { WEIXIN, WEIXIN_CIRCLE }

public static class ShareSdk
{
    // done gets the result ("success" or "fail") and the SDK's error text.
    public static void Share(UMPlatform platform, string text, string imagePath, Action<string, string> done)
    {
        done("success", string.Empty);
    }
}
