/*
 * Keeps the app's settings under HKCU\software\WelnovoPen\InkPage. A Config subkey holds the ink
 * file path, and a subkey named by the "Guid" app setting holds Version, Description and Path.
 * CreateRegistryKey builds both subkeys; the properties read them back, Version's setter writes
 * through SetValue, and DeleteRegistryKey removes the whole WelnovoPen tree. The writable software
 * key is opened once when the type initializes and is shared by every member. Reads create the
 * parent keys but return "" while the GUID subkey is missing, and that subkey must exist before
 * Version is set.
 */
using Microsoft.Win32;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Gardenor.Welnovo.CommonComponent
{
    public sealed class RegistryManager
    {
        /// <summary>
        /// The default ink file sits in the user's Documents folder. It is used when Config lacks
        /// InkFilePath, and CreateRegistryKey writes it there.
        /// </summary>
        private static readonly string InkFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "WelnovoPen\\WelnovoWhiteBoard.ink");

        /// <summary>
        /// Opened writable because members create, set and delete keys beneath it; it is never
        /// disposed.
        /// </summary>
        private static readonly RegistryKey DefaultRegistryKey =Registry.CurrentUser.OpenSubKey("software", true);

        private static readonly string WelnovoPenKeyName = "WelnovoPen";

        private static readonly string InkPageKeyName = "InkPage";

        private static readonly string ConfigKeyName= "Config";

        private static readonly string VersionKeyName = "Version";

        private static readonly string PathKeyName = "Path";

        private static readonly string InkFilePathKeyName = "InkFilePath";

        /// <summary>
        /// 注册表GUID
        /// </summary>
        private static readonly string RegistryKeyGuid = ConfigurationManager.AppSettings["Guid"];



        /// <summary>
        /// 笔迹文件默认路径
        /// </summary>
        public static string InkPagePath
        {
            get
            {
                // Gives "" when the GUID subkey is missing; when that subkey exists it must hold a
                // Path value, or ToString throws.
                return GetValue(PathKeyName).ToString();
            }
        }


        public static string InkPath
        {
            get
            {
                string path = RegistryManager.InkFilePath;
                // CreateSubKey also creates WelnovoPen\InkPage\Config on a plain read if they are
                // missing.
                using (RegistryKey rootKey = RegistryManager.DefaultRegistryKey.CreateSubKey(WelnovoPenKeyName))
                {
                    using (RegistryKey configKey = rootKey.CreateSubKey(InkPageKeyName).CreateSubKey(ConfigKeyName))
                    {
                        // A missing value leaves the default path; any stored value, even an empty
                        // string, replaces it.
                        object value = configKey.GetValue(InkFilePathKeyName);
                        if (value != null)
                        {
                            path = value.ToString();
                        }
                        
                    }
                }
                return path;
            }
           
        }

        public static string Version
        {
            get
            {
                return GetValue(VersionKeyName).ToString();
            }
            set
            {
                SetValue(VersionKeyName, value);
            }
        }

        /// <summary>
        /// path becomes the GUID key's Path, which InkPagePath reads back. Config's InkFilePath is
        /// reset to the default on every call, replacing any stored custom path.
        /// </summary>
        public static void CreateRegistryKey(string path)
        {
            try
            {
                using (RegistryKey registryKey = DefaultRegistryKey.CreateSubKey(WelnovoPenKeyName).CreateSubKey(InkPageKeyName))
                {
                    RegistryKey configKey = registryKey.CreateSubKey(ConfigKeyName);
                    configKey.SetValue(InkFilePathKeyName, InkFilePath);
                    configKey.Close();

                    RegistryKey guidKey = registryKey.CreateSubKey(RegistryKeyGuid);
                    // GetExecutingAssembly is the assembly holding this class, so the stored
                    // version is this library's version in major.minor.build.revision form.
                    guidKey.SetValue(VersionKeyName, Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    guidKey.SetValue("Description", "Skizze即时书写白板");
                    guidKey.SetValue(PathKeyName, path);
                    guidKey.Close();
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }



        /// <summary>
        /// Throws if the WelnovoPen key does not exist; the values are cleared before each subtree
        /// is removed.
        /// </summary>
        public static void DeleteRegistryKey()
        {
            using (RegistryKey registryKey= DefaultRegistryKey.OpenSubKey("WelnovoPen", true))
            {
                foreach (string subKeyName in registryKey.GetSubKeyNames())
                {
                    using (RegistryKey subKey = registryKey.OpenSubKey(subKeyName, true))
                    {
                        foreach (string valueName in subKey.GetValueNames())
                        {
                            subKey.DeleteValue(valueName);
                        }
                    }
                    // This runs after the using has closed the subkey handle; DeleteSubKeyTree
                    // then removes the subkey together with any children.
                    registryKey.DeleteSubKeyTree(subKeyName);
                }
            }
            // DeleteSubKey refuses a key that still has subkeys; the loop has removed them all, so
            // only WelnovoPen itself is left to delete.
            DefaultRegistryKey.DeleteSubKey("WelnovoPen");

        }



        private static object GetValue(string name)
        {
            // Like InkPath, reading creates the WelnovoPen\InkPage keys when they are missing.
            object value = "";
            using (RegistryKey rootKey = RegistryManager.DefaultRegistryKey.CreateSubKey(WelnovoPenKeyName))
            using (RegistryKey inkPageKey = rootKey.CreateSubKey(InkPageKeyName))
            using (RegistryKey subKey = inkPageKey.OpenSubKey(RegistryManager.RegistryKeyGuid))
            {
                if (subKey != null)
                {
                    // The value comes back as text, so a DWORD value returns its decimal string.
                    value = subKey.GetValue(name).ToString();
                }
                
            }
            return value;
        }

        private static void SetValue(string name, object keyValue)
        {
            using (RegistryKey rootKey = RegistryManager.DefaultRegistryKey.CreateSubKey(WelnovoPenKeyName))
            using (RegistryKey inkPageKey = rootKey.CreateSubKey(InkPageKeyName))
            using (RegistryKey subKey = inkPageKey.OpenSubKey(RegistryManager.RegistryKeyGuid, true))
            {
                // OpenSubKey returns null when the GUID subkey does not exist, which makes this
                // line throw NullReferenceException; CreateRegistryKey must run first.
                subKey.SetValue(name, keyValue);
            }
        }
    }
}
