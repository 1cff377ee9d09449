/*
 * Answers questions about the environment from three sources: the current thread's culture, the OS
 * version and the registry. The two culture properties compare the culture name exactly.
 * CheckSystemVersion combines the product name and build number that GetSystemVersion reads.
 * CheckSystemWin8Above compares Environment.OSVersion with a fixed version. GetDotNetVersion scans
 * the .NET Framework setup keys under HKLM for the highest recorded version. Each call reads its
 * source again; nothing is cached.
 */
using Microsoft.Win32;
using System;

namespace Gardenor.Welnovo.CommonComponent
{
    public class CheckedSystem
    {

        /// <summary>
        /// 是否为中文系统
        /// </summary>
        public static bool IsChineseSystem
        {
            get
            {
                // This is an exact, case-sensitive match on the current thread's culture name, so
                // "zh-TW" or "zh-Hans" yields false.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name == "zh-CN")
                {
                    return true;
                }
                else
                    return false;
            }
        }


        /// <summary>
        /// 是否为波兰语系统
        /// </summary>
        public static bool IsPolishSystem
        {
            get
            {
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name == "pl-PL")
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// 检查系统版本
        /// </summary>
        /// <returns></returns>
        public static bool CheckSystemVersion()
        {

            string[] version = GetSystemVersion();
            // Element 0 is the second word of ProductName, so "Windows 10 Pro" gives "10"; any
            // other word returns false without looking at the build.
            if (version[0] == "10")
            {
                // int.Parse throws FormatException if CurrentBuildNumber is not an integer. For
                // example, a build of "19045" passes the check and "15063" returns false.
                int build = int.Parse(version[1]);
                if (build >= 16299)//如果Win10大版本号大于系统支持底板 则返回真
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Win8以上的系统为True,否则为false
        /// </summary>
        /// <returns></returns>
        public static bool CheckSystemWin8Above()
        {
            Version currentSystem = Environment.OSVersion.Version;
            Version limitSysyem = new Version("6.2");
            // CompareTo checks major, then minor, then build and revision. 6.1.7601 is below 6.2
            // and returns false, while 6.2.9200 and 10.0.x are at or above it.
            if (currentSystem.CompareTo(limitSysyem)>=0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 是否存在需要.Net Framework版本支持的文件
        /// </summary>
        /// <returns></returns>
        public static bool GetDotNetVersion(string version)
        {
            string lastValue = "0";
            // An empty machine name makes OpenRemoteBaseKey open the local HKLM. The NDP key must
            // exist, because a null from OpenSubKey makes the loop throw.
            using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, ""))
            using (RegistryKey registryKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                foreach (string subKeyName in registryKey.GetSubKeyNames())
                {
                    if (subKeyName.StartsWith("v"))
                    {
                        using (RegistryKey services = registryKey.OpenSubKey(subKeyName))
                        {
                            // Keys without a Version value here keep it in children such as
                            // "Client" or "Full", which the branch below scans.
                            string installedVersion = (string)services.GetValue("Version", "");
                            // The comparison is string.Compare, which orders by text character by
                            // character, so "4.8.1" ranks above "4.5".
                            if (string.Compare(installedVersion, lastValue) > 0)
                            {
                                lastValue = installedVersion;
                            }
                            if (installedVersion == "")
                            {
                                foreach (string name in services.GetSubKeyNames())
                                {
                                    using (RegistryKey builds = services.OpenSubKey(name))
                                    {
                                        installedVersion = (string)builds.GetValue("Version", "");
                                        if (string.Compare(installedVersion, lastValue) > 0)
                                        {
                                            lastValue = installedVersion;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns true only when the highest version found is strictly greater. With "4.8.1"
            // installed, "4.5" gives true and "4.8.1" gives false. If nothing is found, lastValue
            // stays "0".
            return string.Compare(lastValue, version) > 0 ? true : false;
        }

        /// <summary>
        /// 获得系统版本
        /// </summary>
        /// <returns></returns>
        private static string[] GetSystemVersion()
        {
            string[] version = new string[2];
            using (RegistryKey rKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion"))
            {
                // ProductName must contain at least two space-separated words, or Split(' ')[1]
                // throws IndexOutOfRangeException.
                version[0] = rKey.GetValue("ProductName").ToString().Split(' ')[1];
                version[1] = rKey.GetValue("CurrentBuildNumber").ToString();
            }
            return version;
        }
    }
}
