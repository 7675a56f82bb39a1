// Stands in for the share SDK (chat friends and moments): a share is reported as sent, and kept in Sent.
using System;
using System.Collections.Generic;

public enum UMPlatform { WEIXIN, WEIXIN_CIRCLE }

public static class ShareSdk
{
    /// <summary>What was shared: platform, text and image path.</summary>
    public static readonly List<(UMPlatform platform, string text, string imagePath)> Sent = new List<(UMPlatform, string, string)>();

    // done gets the result ("success" or "fail") and the SDK's error text.
    public static void Share(UMPlatform platform, string text, string imagePath, Action<string, string> done)
    {
        Sent.Add((platform, text, imagePath));
        done("success", string.Empty);
    }
}
