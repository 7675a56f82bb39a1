/// <summary>
/// 下载文件信息
/// </summary>
public class DownLoadFileData
{
    public string url = string.Empty;
    public string fileName = string.Empty;

    /// <summary>
    /// Both values are stored as passed, so a null argument replaces the empty default.
    /// </summary>
    public DownLoadFileData(string url, string fileName)
    {
        this.url = url;
        this.fileName = fileName;
    }
}
