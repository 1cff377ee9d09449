/*
 * Discovers pens through up to two watchers, one for Bluetooth LE pens and one for USB receiver
 * devices, and builds WelnovoPen wrappers from what they report. One shared controller is created
 * on first access to Default. Its constructor creates the Bluetooth watcher only when the registry
 * reports Windows 10 build 16299 or later, and always creates the USB watcher. Both watchers feed
 * one handler that re-raises each discovery as PenArrivalEvent, whose args are what
 * CreateWelnovoPen takes. StartWatch and StopWatch start or stop the watchers selected by
 * WatcherTypes.
 */
using System;
using Microsoft.Win32;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// 笔写设备控制器
    /// </summary>
    public sealed class WelnovoPenController
    {
        /// <summary>
        /// Holds the single instance. It is set on the first Default access and never replaced.
        /// </summary>
        private static WelnovoPenController penController;
        /// <summary>
        /// 蓝牙笔设备监视器
        /// </summary>
        private PenDeviceWatcher blePenWatcher;
        /// <summary>
        /// 蓝牙长杆双模块USB设备监视器
        /// </summary>
        private PenDeviceWatcher hidPenWatcher;

        /// <summary>
        /// 搜索到笔事件委托函数
        /// </summary>
        /// <param name="args">搜索到笔设备参数：类型，设备名，设备串号, 设备Mac，信号强度</param>
        public delegate void PenArrivalEventHandle(ReceivedPenEventArgs args);
        /// <summary>
        /// 搜索到笔设备事件
        /// </summary>
        public event PenArrivalEventHandle PenArrivalEvent;

        /// <summary>
        /// 获取笔设备控制器单例对象
        /// </summary>
        public static WelnovoPenController Default
        {
            get
            {
                // Creation is lazy, so the registry check and the watcher setup run on the first
                // access, not when the type loads.
                if (penController == null)
                {
                    penController = new WelnovoPenController();

                }
                return penController;
            }
        }
        /// <summary>
        /// 私有构造函数
        /// </summary>
        private WelnovoPenController()
        {
            // windows Bluetooth is support from windows version 10.0.16299
            if (CheckSystemVersion() == true)
            {
                // On older systems this stays null. StartWatch and StopWatch check for null, so
                // BleOnly then does nothing.
                this.blePenWatcher = new BlePenDeviceWatcher();
                this.blePenWatcher.ReceivedPenEvent += new PenDeviceWatcher.ReceivedPenEventHandle(PenWatcherEvent_ReceivedPenEvent);
            }
            this.hidPenWatcher = new HidPenDeviceWatcher();
            this.hidPenWatcher.ReceivedPenEvent += new PenDeviceWatcher.ReceivedPenEventHandle(PenWatcherEvent_ReceivedPenEvent);
        }
        /// <summary>
        /// 工厂方法生成笔写设备包装对象
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public WelnovoPen CreateWelnovoPen(ReceivedPenEventArgs args)
        {
            // Unknown device types give a WelnovoPen wrapping null, and its members return
            // defaults.
            PenDevice penDevice = null;
            // Each call builds a new device object, so two calls with the same args give two
            // independent wrappers with their own event subscriptions.
            if (args.DeviceType == RawDataTypes.BluetoothWinRT)
            {
                penDevice = new BlePenDevice();
            }
            else if (args.DeviceType == RawDataTypes.LongBolt)
            {
                penDevice = new HidPenDevice();
            }
            return new WelnovoPen(penDevice, args);
        }

        /// <summary>
        /// 开始实时监测笔设备
        /// </summary>
        /// <param name="applicationType"></param>
        /// <param name="watcherType"></param>
        /// <returns>返回笔类型列表</returns>
        public bool StartWatch(ApplicationTypes applicationType, WatcherTypes watcherType)
        {
            // Any WatcherTypes value other than the three handled starts nothing, and true is
            // returned in every case.
            if (watcherType == WatcherTypes.AutoMatch)
            {
                if (blePenWatcher != null)
                {
                    blePenWatcher.Start(applicationType);
                }
                if (hidPenWatcher != null)
                {
                    hidPenWatcher.Start(applicationType);
                }
            }
            else if (watcherType == WatcherTypes.BleOnly)
            {
                if (blePenWatcher != null)
                {
                    blePenWatcher.Start(applicationType);
                }
            }
            else if (watcherType == WatcherTypes.HidOnly)
            {
                if (hidPenWatcher != null)
                {
                    hidPenWatcher.Start(applicationType);
                }
            }
            return true;

        }

        /// <summary>
        /// 停止监测笔设备列表
        /// </summary>
        /// <param name="watcherType"></param>
        /// <returns></returns>
        public bool StopWatch(WatcherTypes watcherType)
        {
            // Stopping mirrors StartWatch: AutoMatch stops both watchers, null watchers are
            // skipped, and the result is always true.
            if (watcherType == WatcherTypes.AutoMatch)
            {
                if (blePenWatcher != null)
                {
                    blePenWatcher.Stop();
                }
                if (hidPenWatcher != null)
                {
                    hidPenWatcher.Stop();
                }
            }
            else if (watcherType == WatcherTypes.BleOnly)
            {
                if (blePenWatcher != null)
                {
                    blePenWatcher.Stop();
                }
            }
            else if (watcherType == WatcherTypes.HidOnly)
            {
                if (hidPenWatcher != null)
                {
                    hidPenWatcher.Stop();
                }
            }
            return true;
        }

        /// <summary>
        /// 收到笔设备监视器的信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">搜索到笔设备的参数：类型，设备名，设备串号, 设备Mac，信号强度</param>
        private void PenWatcherEvent_ReceivedPenEvent(object sender, ReceivedPenEventArgs args)
        {
            // The sender is dropped. Subscribers get only the args, whichever watcher found the
            // pen.
            if (PenArrivalEvent != null)
            {
                PenArrivalEvent(args);
            }
        }
        /// <summary>
        /// 获取系统版本
        /// </summary>
        /// <returns></returns>
        private string[] GetSystemVersion()
        {
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion"))
            {
                // The second space-separated word of ProductName is taken, so "Windows 10 Pro"
                // gives "10". It is paired with CurrentBuildNumber, for example "19045".
                return new string[2] { registryKey.GetValue("ProductName").ToString().Split(' ')[1], registryKey.GetValue("CurrentBuildNumber").ToString() };
            }
        }
        /// <summary>
        /// 判定是否是需要的系统
        /// </summary>
        /// <returns></returns>
        private bool CheckSystemVersion()
        {
            string[] VersionInformation = GetSystemVersion();
            // Example: "10" with build "19045" passes. "10" with build "15063" fails the 16299
            // check, and "7" fails at once.
            if (VersionInformation[0] == "10")
            {
                // BluetoothLE is support from windows version 10.0.16299
                if (int.Parse(VersionInformation[1]) >= 16299)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
