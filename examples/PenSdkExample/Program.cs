// A caller of the pen SDK (WelnoVoPenSDKInvoke): it starts the SDK, prints each event as one line
// and stops on Enter or at the end of its input. The reports the pen makes go to the driver (under
// Mono the stand-in stubs/kgvpenapi, which prints them).
using System;
using System.Linq;
using Microsoft.Win32;
using WelnoVoPenSDKInvoke;

namespace PenSdkExample
{
    public static class Program
    {
        public static void Main()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                PrepareHost();
            }
            var manager = new SDKManager();
            Subscribe(Console.WriteLine);
            manager.AppStart();
            Console.ReadLine();
            manager.AppStop();
        }

        /// <summary>
        /// What Windows holds and Mono's registry, a file store, lacks: the Windows version that
        /// WelnovoPenController reads, and HKCU\Software.
        /// </summary>
        public static void PrepareHost()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion"))
            {
                key.SetValue("ProductName", "Windows 10 Pro");
                key.SetValue("CurrentBuildNumber", "19045");
            }
            Registry.CurrentUser.CreateSubKey("Software").Close();
        }

        /// <summary>
        /// Writes each event of PenEventNotifyManager as one line.
        /// </summary>
        public static void Subscribe(Action<string> write)
        {
            PenEventNotifyManager.PenConnectionStatusChanged += (sender, e) => write(string.Format("PenConnectionStatusChanged {0} address {1} battery {2} id {3}",
                e.PenInformation.PenStatus, e.PenInformation.BluetoothAddress, e.PenInformation.Battery, e.PenInformation.UserID));
            PenEventNotifyManager.BatteryChanged += (pen, e) => write("BatteryChanged " + e.Battery);
            PenEventNotifyManager.UserIdChanged += (pen, e) => write("UserIdChanged " + e.UserId);
            PenEventNotifyManager.PenButton += (pen, e) => write("PenButton " + Describe(e.FunctionKey));
            PenEventNotifyManager.PenButtonContainKeysEvent += (pen, e) => write("PenButtonContainKeys " + Describe(e.FunctionKeyStatus)
                + " keys " + string.Join(" ", e.Keys.Select(k => ((int)k).ToString("X2"))));
            PenEventNotifyManager.PenMotionKey += (pen, e) => write("PenMotionKey " + e.KeyOperationTypes + " " + e.SkyMouseTypes);
            PenEventNotifyManager.PenUpright += (pen, e) => write("PenUpright " + e.KeyOperationTypes);
        }

        /// <summary>
        /// The buttons that have an operation, e.g. "PageDownKey Click".
        /// </summary>
        private static string Describe(FunctionKey key)
        {
            var operations = new[] { ("ShortcutKey", key.ShortcutKey), ("PageUpKey", key.PageUpKey), ("PageDownKey", key.PageDownKey),
                ("MotionKey", key.MotionKey), ("EraserKey", key.EraserKey) };
            return string.Join(" ", operations.Where(o => o.Item2 != KeyOperationTypes.None).Select(o => o.Item1 + " " + o.Item2));
        }
    }
}
