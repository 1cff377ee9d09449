/*
 * Parses the update description XML into UpdateData and builds the version check and package
 * download on top of it. DownVersionFile writes the description to
 * FilePath.UpdateConfigurationFilePath. ReadUpdateInfomation parses that local copy, so the copy
 * must exist before CurrentVerison, CompareVersion or DownSetupPackage read it. Versions use the
 * local four-part Version class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using System.Xml;
using System.IO;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 更新工厂, 用于检测更新，以及软件的更新加载
    /// </summary>
    public class UpdateFactory
    {
        #region 配置信息
        /// <summary>
        /// 当前版本
        /// </summary>
        public string CurrentVerison
        {
            get
            {
                // Loads the description only while no version is set; after that, the cached value
                // is returned without rereading the file.
                if (string.IsNullOrEmpty(UpdateData.Version))
                {
                    ReadUpdateInfomation();
                }
                return UpdateData.Version;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 比较版本号
        /// </summary>
        /// <param name="version">当前版本字符串</param>
        public async Task<int> CompareVersion(string version)
        {
            UpdateResult updateResult = await DownVersionFile();
            if(updateResult != UpdateResult.Success)
            {
                return -1;
            }
            ReadUpdateInfomation();
            Version orginalVersion = VersionStringConvertToVersion(version);
            Version newVersion = VersionStringConvertToVersion(UpdateData.Version);
            if(orginalVersion < newVersion)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 下载安装包
        /// </summary>
        public async Task<UpdateResult> DownSetupPackage()
        {
            UpdateResult updateResult = UpdateResult.None;
            // Rereads the local description each time. Only the first listed file is downloaded,
            // and with no files the result stays None.
            ReadUpdateInfomation();
            if (UpdateData.Files != null && UpdateData.Files.Count > 0)
            {
                // The zip's entries are extracted into the desktop folder, so the package exists
                // at SetupPackageFilePath only if the archive holds a file of that name.
                updateResult = await FileFactory.DownZipFile(Path.Combine(ConfigFactory.ServerUrl, UpdateData.Files[0].Name), FilePath.SetupPackageFilePath);
            }
            return updateResult;
        }

        /// <summary>
        /// 下载版本文件
        /// </summary>
        public async Task<UpdateResult> DownVersionFile()
        {
            return await FileFactory.DownFile(Path.Combine(ConfigFactory.ServerUrl, ConfigFactory.UpdateFile), FilePath.UpdateConfigurationFilePath);
        }

        /// <summary>
        /// 启动安装包
        /// </summary>
        public bool LunchSetupPackage()
        {
            bool result = false;
            try
            {
                // Returns true only when the package exists and its process starts; it does not
                // wait for setup to finish.
                if (File.Exists(FilePath.SetupPackageFilePath))
                {
                    Process.Start(FilePath.SetupPackageFilePath);
                    result = true;
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// 删除安装包
        /// </summary>
        public void DeleteFile()
        {
            FileFactory.Delete(FilePath.SetupPackageFilePath);
        }

        /// <summary>
        /// 备份程序文件
        /// </summary>
        public void BackupsFile()
        {
            FileFactory.CopyFile();
        }

        /// <summary>
        /// 版本字符串转换为版本
        /// </summary>
        /// <param name="version">版本字符串</param>
        private Version VersionStringConvertToVersion(string version)
        {
            // Needs at least four dot-separated parts, and any extras are ignored; a non-numeric
            // part makes int.Parse throw FormatException. Example: "1.2.3" throws
            // ArgumentException, while "1.2.3.4.5" gives 1.2.3.4.
            if(version == null)
            {
                throw new ArgumentException("null Argument!");
            }
            string[] versions = version.Split(new char[] {'.'});
            if(versions == null || versions.Length < 4)
            {
                throw new ArgumentException("Invalid Argument!");
            }
            return new Version()
            {
                Major = int.Parse(versions[0]),
                Minor = int.Parse(versions[1]),
                Build = int.Parse(versions[2]),
                Revise = int.Parse(versions[3])
            };
        }

        /// <summary>
        /// 读取信息
        /// </summary>
        private void ReadUpdateInfomation()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the description are not
            // fetched while loading.
            doc.XmlResolver = null;
            doc.Load(FilePath.UpdateConfigurationFilePath);
            // Expected shape: a document element named root holding version, updateDate and
            // updateContent, plus file elements that each have a name and a path.
            // GetElementsByTagName searches all descendants. A missing element makes [0] null, so
            // InnerText throws, and a differently named root makes root null.
            XmlNode root = doc.SelectSingleNode("root");
            XmlNodeList nodeList = root.ChildNodes;
            XmlElement rootElement = root as XmlElement;
            UpdateData.Version = rootElement.GetElementsByTagName("version")[0].InnerText;
            UpdateData.UpdateDate = rootElement.GetElementsByTagName("updateDate")[0].InnerText ;
            UpdateData.UpdateContent = rootElement.GetElementsByTagName("updateContent")[0].InnerText;
            XmlNodeList fileNodeList = rootElement.GetElementsByTagName("file");
            // A new list on each call, so rereading replaces the file entries instead of adding to
            // them.
            UpdateData.Files = new List<FileInfo>();
            foreach (XmlElement xmlElement in fileNodeList)
            {
                FileInfo file = new FileInfo()
                {
                    Name = xmlElement.GetElementsByTagName("name")[0].InnerText,
                    Path = xmlElement.GetElementsByTagName("path")[0].InnerText
                };
                UpdateData.Files.Add(file);
            }
        }
        #endregion

        #region 内部数据
        /// <summary>
        /// Shared by every method; each ReadUpdateInfomation call overwrites its fields.
        /// </summary>
        private readonly UpdateInformation UpdateData = new UpdateInformation();

        #endregion
    }

    /// <summary>
    /// 版本类
    /// </summary>
    class Version
    {
        /// <summary>
        /// Within this namespace, Version names this class rather than System.Version; its parts
        /// compare in the order Major, Minor, Build, Revise.
        /// </summary>
        public int Major { get; set; }

        public int Minor { get; set; }

        public int Build { get; set; }

        public int Revise { get; set; }

        public static bool operator >(Version v1, Version v2)
        {
            if(v1.Major != v2.Major)
            {
                return v1.Major > v2.Major;
            }
            else if(v1.Minor != v2.Minor)
            {
                return v1.Minor > v2.Minor;
            }
            else if(v1.Build != v2.Build)
            {
                return v1.Build > v2.Build;
            }
            else if(v1.Revise > v2.Revise)
            {
                return true;
            }
            return false;
        }

        public static bool operator <(Version v1, Version v2)
        {
            if(v1.Major != v2.Major)
            {
                return v1.Major < v2.Major;
            }
            else if(v1.Minor != v2.Minor)
            {
                return v1.Minor < v2.Minor;
            }
            else if(v1.Build != v2.Build)
            {
                return v1.Build < v2.Build;
            }
            else if(v1.Revise < v2.Revise)
            {
                return true;
            }
            return false;
        }
    }
}
