using System;
using System.IO;
using Microsoft.Win32;

namespace Gardenor.WpsPlugin.EvleNo
{
    internal sealed class CheckOfficeVersion
    {
        /// <summary>
        /// File name appended directly to the InstallRoot "Path" value, so that value must end with
        /// a path separator for the existence check to match.
        /// </summary>
        private const string PowerPointName = "POWERPNT.EXE";

        /// <summary>
        /// Get powerpoint installed registerkey
        /// </summary>
        /// <param name="versionNumber">office version</param>
        /// <returns>registkey</returns>
        private static string RegisterKeyValue(string versionNumber)
        {
            // On a 64-bit OS the key is read under WOW6432Node, so only a 32-bit Office
            // registration is found there.
            return Environment.Is64BitOperatingSystem
                ? @"SOFTWARE\WOW6432Node\Microsoft\Office\" + versionNumber + @"\PowerPoint\InstallRoot\"
                : @"SOFTWARE\Microsoft\Office\" + versionNumber + @"\PowerPoint\InstallRoot\";
        }

        /// <summary>
        /// Get the registe key used to get office product version 
        /// </summary>
        /// <param name="versionNumber">office version</param>
        /// <returns>registkey</returns>
        private static string RegisteKeyProductVersionValue(string versionNumber)
        {
            return Environment.Is64BitOperatingSystem
                                ? @"SOFTWARE\WOW6432Node\Microsoft\Office\" + versionNumber + @"\Common\ProductVersion\"
                                : @"SOFTWARE\Microsoft\Office\" + versionNumber + @"\Common\ProductVersion\";
        }

        /// <summary>
        /// check office 2013 wheter is Sp1 above
        /// </summary>
        /// <returns>1. true sp1 above or false</returns>
        public static bool IsOffice2013Sp1Above()
        {
            // True when the 15.0 product version equals one exact string, or when a 16.0
            // PowerPoint executable exists on disk; a newer 15.0 build does not pass the first
            // test.
            return IsOffice2013Sp1()
                || IsInstalledOffice(RegisterKeyValue("16.0"));
        }

        /// <summary>
        /// Find find PowerPnt exe is exists or not
        /// </summary>
        /// <param name="keyStr">registkey</param>
        /// <returns>whether is exists</returns>
        private static bool IsInstalledOffice(string keyStr)
        {
            bool isInstalled = false;

            // Returns false when the key is absent; if the key exists but has no "Path" value,
            // ToString on null throws instead.
            using var installRootKey = Registry.LocalMachine.OpenSubKey(keyStr);

            if (installRootKey == null)
            {
                return isInstalled;
            }

            if (File.Exists(installRootKey.GetValue("Path").ToString() + PowerPointName))
            {
                isInstalled = true;
            }

            return isInstalled;
        }

        /// <summary>
        /// Get registe key LastProduct value
        /// </summary>
        /// <param name="keyStr">registkey</param>
        /// <returns>Lastproduct value</returns>
        private static string GetOfficeProductVersion(string keyStr)
        {
            // Empty string means the key was not found; a missing "LastProduct" value under an
            // existing key throws rather than returning empty.
            var productVesion = "";

            using var productVersionKey = Registry.LocalMachine.OpenSubKey(keyStr);

            if (productVersionKey == null)
            {
                return productVesion;
            }

            productVesion = productVersionKey.GetValue("LastProduct").ToString();

            return productVesion;
        }

        /// <summary>
        /// 分析product版本字符串
        /// </summary>
        /// <param name="productVersion">产品版本对应的字符串,如:15.0.4569.1503</param>
        /// <returns>版本对象</returns>
        private static Version AnalysisProductVersion(string productVersion)
        {
            // Fewer than four dot-separated parts yields a Version whose fields are all null.
            // Example: "15.0.4569.1503" gives Major "15", Minor "0", Build "4569", Revise "1503";
            // extra parts beyond four are ignored.
            var version = new Version();

            var versionArray = productVersion.Split('.');

            if (versionArray.Length < 4)
            {
                return version;
            }

            version.Major = versionArray[0];
            version.Minor = versionArray[1];
            version.Build = versionArray[2];
            version.Revise = versionArray[3];

            return version;
        }

        /// <summary>
        /// check office2013 is Sp1 or not
        /// </summary>
        /// <returns>boolean value:1.true 2.false</returns>
        private static bool IsOffice2013Sp1()
        {
            // Exact string comparison, so any other build, including a later one, counts as not
            // SP1.
            return GetOfficeProductVersion(RegisteKeyProductVersionValue("15.0")) == "15.0.4569.1506";
        }
    }

    /// <summary>
    /// Holds the four version parts as unparsed strings, so comparing them orders by text, not by
    /// number.
    /// </summary>
    public class Version
    {
        public string Major { get; set; }

        public string Minor { get; set; }

        public string Build { get; set; }

        public string Revise { get; set; }

    }
}
