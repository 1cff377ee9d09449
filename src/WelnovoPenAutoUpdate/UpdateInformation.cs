using System;
using System.Collections.Generic;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 更新配置信息
    /// </summary>
    public class UpdateInformation
    {
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateDate { get; set; }
        /// <summary>
        /// 更新内容
        /// </summary>
        public string UpdateContent { get; set; }
        /// <summary>
        /// 文件列表
        /// </summary>
        public List<FileInfo> Files { get; set; }
    }

    /// <summary>
    /// 文件信息
    /// </summary>
    public class FileInfo
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; set; }
    }
}
