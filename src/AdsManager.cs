/*
 * Rewarded video: CacheVideo readies a video and ShowVideo plays it; each callback gets "success"
 * or "fail" from the video SDK.
 */
using System;

public class AdsManager
{
    private static AdsManager _instance = null;
    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdsManager();
            }
            return _instance;
        }
    }

    public void CacheVideo(Action<string> callback)
    {
        VideoAdSdk.Cache(callback);
    }

    public void ShowVideo(Action<string> callback)
    {
        VideoAdSdk.Show(callback);
    }
}
