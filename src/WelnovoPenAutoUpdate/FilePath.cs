/*
 * Central paths for the updater: the setup package on the desktop, the install folder used for
 * backups, a per-user AppData temporary folder, the local copy of the update description, and the
 * list of updater files to back up. Static fields initialize in textual order, and
 * UpdateConfigurationFilePath depends on AppDataPath being set before it.
 */
using System;
using System.Collections.Generic;

using System.IO;

namespace WelnovoPenAutoUpdate
{
    public sealed class FilePath
    {
        /// <summary>
        /// SharpZip 压缩包
        /// </summary>
        private const string SharpZipLibDllName = @"ICSharpCode.SharpZipLib.dll";
        /// <summary>
        /// SharpZip 说明文档
        /// </summary>
        private const string SharpZipLibXmlName = @"ICSharpCode.SharpZipLib.xml";
        /// <summary>
        /// 更新客户端可执行文件
        /// </summary>
        private const string AutoUpdateExeName = @"WelnovoPenAutoUpdate.exe";
        /// <summary>
        /// 更新客户端配置文件
        /// </summary>
        private const string AutoUpdateConfigName = @"WelnovoPenAutoUpdate.exe.config";



        /// <summary>
        /// 桌面路径
        /// </summary>
        public static readonly string DesktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

        /// <summary>
        /// AppData程序路径
        /// </summary>
        public static readonly string AppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

        /// <summary>
        /// Program Files (X86) 程序路径
        /// </summary>
        public static readonly string ProgramFileX86Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);

        /// <summary>
        /// 获取安装文件路径
        /// </summary>
        public static readonly string SetupPackageFilePath = Path.Combine(DesktopPath, @"WelnovoPenSetup.exe");

        /// <summary>
        /// 获取当前软件版本文件路径
        /// </summary>
        public static readonly string SoftwareSetupPath = Path.Combine(ProgramFileX86Path, @"WelnovoPen\Software\");

        /// <summary>
        /// 获取临时路径
        /// </summary>
        public static string TemporaryPath
        {
            get
            {
                // Every read checks for the AppData WelnovoPen\Update\ folder and creates it if
                // missing, including missing parents, so callers can write into it directly.
                string folderPath = Path.Combine(AppDataPath, "WelnovoPen\\Update\\");
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                return folderPath;
            }
        }

        /// <summary>
        /// Evaluated once at type initialization, which also creates the temporary folder; a null
        /// UpdateFile setting makes Path.Combine throw, and FilePath then fails to initialize.
        /// </summary>
        public static readonly string UpdateConfigurationFilePath = Path.Combine(TemporaryPath, ConfigFactory.UpdateFile);

        private static List<string> fileLists;

        public static List<string> FileLists
        {
            get
            {
                // Built on first access, with the same list instance returned afterwards, so a
                // caller that changes it changes what CopyFile and DeleteBackupsFile process.
                if (fileLists == null)
                {
                    // The updater's own executable, its config and the zip library files: these
                    // are what CopyFile backs up.
                    fileLists = new List<string>()
                    {
                        SharpZipLibDllName,
                        SharpZipLibXmlName,
                        AutoUpdateExeName,
                        AutoUpdateConfigName
                    };
                }
                return fileLists;
            }
        }
    }
}
