namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// Zero means no result, positive means success, and each negative value is a distinct failure
    /// kind.
    /// </summary>
    public enum UpdateResult
    {
        /// <summary>
        /// 无结果。
        /// </summary>
        None = 0,
        /// <summary>
        /// 成功。
        /// </summary>
        Success = 1,
        /// <summary>
        /// 失败。
        /// </summary>
        Failed = -1,
        /// <summary>
        /// 网络断开。
        /// </summary>
        DownloadFileFailed = -2,
        /// <summary>
        /// 用户取消。
        /// </summary>
        UserCancel = -3
    }
}
