using UnityEngine;

/// <summary>
/// 工具
/// </summary>
public static class Util
{
    /// <summary> 数据目录, where downloads go </summary>
    public static string DataPath
    {
        get { return Application.persistentDataPath + "/Data/"; }
    }
}
