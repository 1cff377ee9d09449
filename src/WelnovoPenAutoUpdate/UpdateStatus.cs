namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 更新状态枚举
    /// </summary>
    public enum UpdateStatus
    {
        /// <summary>
        /// 不活跃。
        /// </summary>
        NoStart = 0,
        /// <summary>
        /// 准备中。
        /// </summary>
        DownFile,
        /// <summary>
        /// 文件下载失败。
        /// </summary>
        DownFileFailed,
        /// <summary>
        /// 文件下载完成。
        /// </summary>
        DownFileComplete,
        /// <summary>
        /// 卸载中。
        /// </summary>
        Unintalling,
        /// <summary>
        /// 卸载失败。
        /// </summary>
        UnintallFailed,
        /// <summary>
        /// 卸载完成。
        /// </summary>
        Uninstalled,
        /// <summary>
        /// 安装中。
        /// </summary>
        Installing,
        /// <summary>
        /// 安装失败。
        /// </summary>
        InstallFailed,
        /// <summary>
        /// 安装已完成。
        /// </summary>
        Installed,
        /// <summary>
        /// 取消更新
        /// </summary>
        Cancel = 1024,
        /// <summary>
        /// 已经暂停。
        /// </summary>
        Pause = 0xffff,
        /// <summary>
        /// 更新失败。
        /// </summary>
        UpdateFailed = -1,
        /// <summary>
        /// 网络断开
        /// </summary>
        Disconnected = 0xffff + 1
    }
}
