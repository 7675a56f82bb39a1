namespace GameEvent
{
    /// <summary>
    /// 事件名
    /// </summary>
    public static class EventConst
    {
        /// <summary> (string url, string file): fetch url + file into Util.DataPath </summary>
        public const string ADD_DOWNLOAD_FILE = "ADD_DOWNLOAD_FILE";
    }
}
