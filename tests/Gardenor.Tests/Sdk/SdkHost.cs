using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Gardenor.Welnovo;
using PenSdkExample;
using WelnoVoPenSDKInvoke;
using Xunit;

namespace Gardenor.Tests.Sdk
{
    /// <summary>
    /// A program that calls the pen SDK as the example does (its event lines and the arrivals it
    /// sees are kept), in an application domain of its own: an SDKManager stays subscribed to its
    /// process's pen controller, so each run has its own process state.
    /// </summary>
    public sealed class SdkHost : MarshalByRefObject
    {
        private readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        private SDKManager manager;

        public string[] Lines => lines.ToArray();

        public void Start(WatcherTypes watchers = WatcherTypes.Plug | WatcherTypes.Bluetooth)
        {
            Program.PrepareHost();
            manager = new SDKManager();
            Program.Subscribe(lines.Enqueue);
            WelnovoPenController.Default.PenArrivalEvent += args => lines.Enqueue($"arrival {args.Address} {args.RSSI}");
            manager.AppStart(watchers);
        }

        public void Stop()
        {
            manager?.AppStop();
        }

        /// <summary>
        /// Runs a call (a lambda that captures nothing) in the host's domain.
        /// </summary>
        public object Run(Func<object[], object> call, params object[] args)
        {
            return call(args);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// One run of an SdkHost: its folder holds the SDK's setting file, %APPDATA% (Mono's
    /// XDG_CONFIG_HOME) and a link to the test's folder for the assemblies; the receiver's pen plays
    /// the kit input, Bluetooth pens the BLE input; the driver's reports and the receiver's
    /// commands are written to files.
    /// </summary>
    public sealed class SdkRun : IDisposable
    {
        /// <summary>
        /// The receiver pen's address: the first that a process's HID watcher gives.
        /// </summary>
        public const ulong Address = 201908311;

        public readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        public readonly SdkHost Host;
        private readonly AppDomain domain;

        public SdkRun(string[] kitInput, string setting = null, string[] bleInput = null)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Equal(0, symlink(bin, Path.Combine(Folder, "bin")));
            Directory.CreateDirectory(Path.Combine(Folder, "Setting"));
            string settingFile = Path.Combine(Folder, "Setting", "WelnovoPen.setting");
            if (setting == null)
            {
                File.Copy(Path.Combine(bin, "Setting", "WelnovoPen.setting"), settingFile);
            }
            else
            {
                File.WriteAllText(settingFile, "<WelnovoPenSetting>" + setting + "</WelnovoPenSetting>");
            }
            File.WriteAllLines(Path.Combine(Folder, "kit.txt"), kitInput);
            File.WriteAllLines(Path.Combine(Folder, "ble.txt"), bleInput ?? new string[0]);
            Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_INPUT", Path.Combine(Folder, "kit.txt"));
            Environment.SetEnvironmentVariable("WELNOVO_BLE_INPUT", Path.Combine(Folder, "ble.txt"));
            Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_LOG", Path.Combine(Folder, "commands.txt"));
            Environment.SetEnvironmentVariable("KGVPENAPI_OUTPUT", Path.Combine(Folder, "driver.txt"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "AppData"));
            domain = AppDomain.CreateDomain("SDK host", null, new AppDomainSetup
            {
                ApplicationBase = Folder + Path.DirectorySeparatorChar,
                PrivateBinPath = "bin",
                ConfigurationFile = Path.Combine(bin, "PenSdkExample.exe.config"),
            });
            Host = (SdkHost)domain.CreateInstanceAndUnwrap(typeof(SdkHost).Assembly.FullName, typeof(SdkHost).FullName);
        }

        /// <summary>
        /// The reports the driver was given, one a line.
        /// </summary>
        public string[] Driver => Read("driver.txt");

        /// <summary>
        /// The vendor commands the receiver took, one a line.
        /// </summary>
        public string[] Commands => Read("commands.txt");

        private string[] Read(string name)
        {
            string path = Path.Combine(Folder, name);
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        /// <summary>
        /// Waits until the host has given the line.
        /// </summary>
        public void WaitFor(string line, int timeout = 5000)
        {
            Assert.True(SpinWait.SpinUntil(() => Host.Lines.Contains(line), timeout), "no line: " + line);
        }

        public void Dispose()
        {
            Host.Stop();
            AppDomain.Unload(domain);
            foreach (var name in new[] { "WELNOVO_HIDKIT_INPUT", "WELNOVO_BLE_INPUT", "WELNOVO_HIDKIT_LOG", "KGVPENAPI_OUTPUT", "XDG_CONFIG_HOME" })
            {
                Environment.SetEnvironmentVariable(name, null);
            }
            unlink(Path.Combine(Folder, "bin"));
            Directory.Delete(Folder, true);
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string link);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlink(string path);

        /// <summary>
        /// Frames of the receiver's pen: a button (flags) held for some reports, then released.
        /// </summary>
        public static string[] Press(int flags, int reports)
        {
            return Enumerable.Repeat($"00 03 {flags:X2} 00", reports).Concat(new[] { "00 03 00 00" }).ToArray();
        }

        /// <summary>
        /// Frames of the receiver's pen: the motion button held for some reports, each moving the
        /// pen by (x, y), then released.
        /// </summary>
        public static string[] Hold(int reports, sbyte x, sbyte y)
        {
            string zeros = string.Join(" ", Enumerable.Repeat("00", 15));
            return Enumerable.Repeat($"00 02 10 {(byte)x:X2} {(x < 0 ? "FF" : "00")} {(byte)y:X2} {(y < 0 ? "FF" : "00")} {zeros}", reports)
                .Concat(new[] { "00 02 00 00 00 00 00 " + zeros }).ToArray();
        }
    }
}
