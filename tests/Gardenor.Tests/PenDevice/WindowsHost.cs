using Microsoft.Win32;

namespace Gardenor.Tests.PenDevice
{
    /// <summary>
    /// The Windows host's registry values that WelnovoPenController reads; Mono's registry, a file
    /// store, starts without them.
    /// </summary>
    public static class WindowsHost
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
