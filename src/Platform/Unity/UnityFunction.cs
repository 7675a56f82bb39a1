/*
 * Platform helpers for reachability checks, quitting through SDKManager, and the base path of
 * bundled data, chosen from Application.platform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Platform.Unity
{  
/// <summary>
/// 其他平台调用的方法
/// </summary>
public class UnityFunction
{
	/// <summary>
	/// 没联网
	/// </summary>
	/// <returns><c>true</c>, if null was connected, <c>false</c> otherwise.</returns>
	public static bool Connect_Null()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return true;
        }
        return false;
	}


	/// <summary>
	/// Wifi或者是4G
	/// </summary>
	/// <returns><c>true</c>, if wifi or4 g was connected, <c>false</c> otherwise.</returns>
	public static bool Connect_Wifi_Or_4G()
	{
		// Only a local-area connection returns true; carrier data and no connection both return
		// false.
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return false;
        }
        else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        return false;
	}

	/// <summary>
    /// 推出游戏
    /// </summary>
    public static void QuitApplication()
    {
		SDKManager.Instance.QuitGame();
    }

    /// <summary>
    /// 返回 根目录
    /// </summary>
    /// <returns></returns>
    public static string RootPath()
    {
        // The iOS and desktop paths end with a slash but the Android one does not. The Android
        // value is a jar URL inside the APK, which System.IO cannot open, so it has to be read
        // through Unity's web request loading.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.dataPath + "/Raw/Data/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return "jar:file://" + Application.dataPath + "!/assets";
        }
        else
        {
            return Application.dataPath + "/StreamingAssets/";
        }
    }

    
}
}
