using Microsoft.Win32;

namespace Gardenor.Tests.PenDevice
{
    /// <summary>
    /// The host's part: the Windows version that WelnovoPenController reads from the registry (a
    /// file store under Mono) to decide whether Bluetooth is there. Its constructor runs once per
    /// process, so every test that touches WelnovoPenController.Default calls Prepare first.
    /// </summary>
    internal static class WindowsHost
    {
        public static void Prepare()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion"))
            {
                key.SetValue("ProductName", "Windows 10 Pro");
                key.SetValue("CurrentBuildNumber", "19045");
            }
        }
    }
}
