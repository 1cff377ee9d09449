/*
 * Exposes the appSettings values the updater reads (description file name, server base address,
 * product code) and a download-error message in Chinese or English. Each property reads its
 * setting on every access.
 */
using System.Configuration;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 配置工厂
    /// </summary>
    class ConfigFactory
    {
        /// <summary>
        /// 升级描述文件
        /// </summary>
        public static string UpdateFile
        {
            get
            {
                // AppSettings yields null for a missing key, and FilePath combines this value
                // during type initialization, so a missing UpdateFile setting fails there.
                return ConfigurationManager.AppSettings[@"UpdateFile"];
            }
        }

        /// <summary>
        /// 远程服务器地址
        /// </summary>
        public static string ServerUrl
        {
            get
            {
                return ConfigurationManager.AppSettings[@"ServerUrl"];
            }
        }

        /// <summary>
        /// WelnovoPen 产品代码
        /// </summary>
        public static string ProductCode
        {
            get
            {
                return ConfigurationManager.AppSettings[@"ProductCode"];
            }
        }

        /// <summary>
        /// 网络出现问题。
        /// </summary>
        public static string NetError
        {
            get
            {
                // Chooses the language by the same check App uses when merging its resources.
                if(Gardenor.Welnovo.CommonComponent.CheckedSystem.IsChineseSystem)
                {
                    return "下载文件时出错，请检查网络是否正常！";
                }
                else
                {
                    return "An error occurred during file download, please check whether the network is normal!";
                }
            }
        }
    }
}
