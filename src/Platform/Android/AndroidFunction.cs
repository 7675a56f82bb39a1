using UnityEngine;

namespace Platform.Android{
/// <summary>
/// Android 平台下的调用函数
/// </summary>
public class AndroidFunction
{
	
	/// <summary>
	/// 安装APK 包
	/// </summary>
	/// <param name="path">Path.</param>
	public static bool InstallAPK(string path)
	{
#if !UNITY_EDITOR && UNITY_ANDROID
            try
            {
                AndroidJavaClass Intent = new AndroidJavaClass("android.content.Intent");
                string ACTION_VIEW = Intent.GetStatic<string>("ACTION_VIEW");
                int FLAG_ACTIVITY_NEW_TASK = Intent.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");
                AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", ACTION_VIEW);
                AndroidJavaObject file = new AndroidJavaObject("java.io.File", path);

                AndroidJavaClass Uri = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uri = Uri.CallStatic<AndroidJavaObject>("fromFile", file);

                intent.Call<AndroidJavaObject>("setDataAndType", uri, "application/vnd.android.package-archive");
                intent.Call<AndroidJavaObject>("addFlags", FLAG_ACTIVITY_NEW_TASK);
                intent.Call<AndroidJavaObject>("setClassName", "com.android.packageinstaller", "com.android.packageinstaller.PackageInstallerActivity");

                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intent);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
                return false;
            }
#endif
        return true;
}
}
}
