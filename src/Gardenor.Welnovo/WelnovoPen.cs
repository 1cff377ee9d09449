/*
 * Wraps one low-level PenDevice, such as a Bluetooth LE pen or a USB receiver device, and turns
 * its raw callbacks into typed events and its async calls into blocking properties and methods.
 * The constructor subscribes to the device's six raw events. The tip, motion and button handlers
 * build TipData, MotionData or ButtonData and raise the matching public event. A static
 * currentPen, guarded by a static lock, lets tip, motion and button data through from only one pen
 * at a time across all instances: the first pen to send qualifying data claims it, and it is
 * released when its data shows the tip lifted, all buttons released, or a disconnect. Most getters
 * read a value from the device once and cache it, and every setter updates its cache only when the
 * device reports success.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// 管理笔设备
    /// </summary>
    public class WelnovoPen
    {
        /// <summary>
        /// Wait limit in milliseconds, used only by the Bluetooth-only calls that wait with
        /// Wait(TimeOut). When it elapses, the method stops waiting and returns its result variable
        /// as it stands, normally still its initial false or empty value.
        /// </summary>
        static readonly int TimeOut = 5000;//ms
        /// <summary>
        /// Guards currentPen. It is static, like currentPen, so one lock serializes the arbitration
        /// across every pen instance and every callback thread.
        /// </summary>
        private static readonly object lockObject = new object();
        /// <summary>
        /// Shared by every WelnovoPen instance. It holds the one pen whose tip, motion and button
        /// data is passed on right now. Reads and writes happen under lockObject because device
        /// callbacks can arrive on different threads.
        /// </summary>
        private static WelnovoPen currentPen;
        /// <summary>
        /// The wrapped device. It is null when the factory saw an unknown device type, and then
        /// most members return defaults without touching a device.
        /// </summary>
        private PenDevice penDevice;
        /// <summary>
        /// 笔设备电池容量
        /// </summary>
        private byte battery;
        /// <summary>
        /// 笔设备电池容量改变事件
        /// </summary>
        /// <param name="pen">改变的笔设备</param>
        /// <param name="battery">当前笔设备电池容量</param>
        public delegate void BatteryEventHandle(WelnovoPen pen, byte battery);
        /// <summary>
        /// 笔设备电池容量改变事件
        /// </summary>
        public event BatteryEventHandle BatteryEvent;
        /// <summary>
        /// 笔尖事件
        /// </summary>
        /// <param name="pen">改变的笔设备</param>
        /// <param name="tipData">当前笔尖数据</param>
        public delegate void TipEventHandle(WelnovoPen pen, TipData tipData);
        /// <summary>
        /// 笔尖事件
        /// </summary>
        public event TipEventHandle TipEvent;
        /// <summary>
        /// 运动事件
        /// </summary>
        /// <param name="pen">改变的笔设备</param>
        /// <param name="motionData">当前运动数据</param>
        public delegate void MotionEventHandle(WelnovoPen pen, MotionData motionData);
        /// <summary>
        /// 运动事件
        /// </summary>
        public event MotionEventHandle MotionEvent;
        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="pen">改变的笔设备</param>
        /// <param name="buttonData">当前按钮数据</param>
        public delegate void ButtonEventHandle(WelnovoPen pen, ButtonData buttonData);
        /// <summary>
        /// 按键事件
        /// </summary>
        public event ButtonEventHandle ButtonEvent;
        /// <summary>
        /// 连接状态改变事件
        /// </summary>
        /// <param name="pen">改变的笔设备</param>
        /// <param name="ConnectionStatus">当前连接状态</param>
        public delegate void ConnectionStatusEventHandle(WelnovoPen pen, PenConnectionStatus ConnectionStatus);
        /// <summary>
        /// 连接状态改变事件
        /// </summary>
        public event ConnectionStatusEventHandle ConnectionStatusEvent;
        /// <summary>
        /// 笔帽状态事件
        /// </summary>
        /// <param name="Pen">改变的笔设备</param>
        /// <param name="tipDirection">智能头状态</param>
        public delegate void TipIntelligentEventHandle(WelnovoPen pen, TipDirections tipDirection);
        /// <summary>
        /// 笔帽状态事件
        /// </summary>
        public event TipIntelligentEventHandle TipIntelligentEvent;

        /// <summary>
        /// 笔设备蓝牙地址
        /// </summary>
        public UInt64 Address { get; private set; }
        /// <summary>
        /// 笔设备蓝牙信号强度，只有蓝牙笔可用
        /// </summary>
        public Int16 RSSI { get; private set; }

        /// <summary>
        /// 构造笔设备包装对象
        /// </summary>
        /// <param name="penDevice">底层笔设备</param>
        /// <param name="args">搜索到笔设备的参数</param>
        internal WelnovoPen(PenDevice penDevice, ReceivedPenEventArgs args)
        {
            // With no device, the constructor returns before reading args, so ID, RSSI, Address
            // and PenConnectionType keep their defaults and no raw events are subscribed.
            if (penDevice == null)
            {
                return;
            }
            this.penDevice = penDevice;
            // Each subscription holds a delegate to this wrapper, so the device's events keep the
            // wrapper reachable for as long as the device object lives.
            penDevice.RawBatteryEvent += new PenDevice.RawBatteryEventHandle(PenDevice_RawBatteryEvent);
            penDevice.RawButtonEvent += new PenDevice.RawButtonEventHandle(PenDevice_RawButtonEvent);
            penDevice.RawMotionEvent += new PenDevice.RawMotionEventHandle(PenDevice_RawMotionEvent);
            penDevice.RawTipEvent += new PenDevice.RawTipEventHandle(PenDevice_RawTipEvent);
            penDevice.RawConnectionStatusEvent += new PenDevice.RawConnectionStatusEventHandle(PenDevice_RawConnectionStatusEvent);
            penDevice.RawTipIntelligentEvent += new PenDevice.RawTipIntelligentEventHandle(PenDevice_RawTipIntelligentEvent);
            // Discovery values seed the caches. A non-empty ID from args means the ID getter will
            // never query the device.
            id = args.ID;
            RSSI = args.RSSI;
            Address = args.Address;
            PenConnectionType = args.DeviceType;
        }

        #region Ble Attribute
        /// <summary>
        /// 获取电池容量
        /// </summary>
        public byte Battery
        {
            get
            {
                // Zero doubles as the not-read-yet marker, so a real zero reading is fetched again
                // on every access. Once RawBatteryEvent has stored a nonzero level, the getter
                // returns it without a query.
                if (battery == 0 && penDevice != null)
                {
                    // Task.Run puts the async call on the thread pool, so its continuations do not
                    // need the caller's synchronization context. Wait then blocks until it
                    // finishes, and a device exception comes back wrapped in an
                    // AggregateException.
                    Task.Run(async () => battery = await this.penDevice.GetBatteryAsync()).Wait();//Wait asynchronously
                }
                return battery;
            }
        }
    
        private string version;
        /// <summary>
        /// 获取笔设备固件版本号
        /// </summary>
        public string PenVersion
        {
            get
            {
                // A null or empty cache triggers a read. After that, a non-empty version is kept
                // for the life of the object.
                if (string.IsNullOrEmpty(version) && penDevice != null)
                {
                    Task.Run(async () => version = await this.penDevice.GetVersionAsync()).Wait();//Wait asynchronously
                    // Only an empty-string reply gets one retry after 100 ms. A null reply is
                    // returned as is and is read again on the next access.
                    if (version == string.Empty)
                    {
                        Thread.Sleep(100);
                        Task.Run(async () => version = await this.penDevice.GetVersionAsync()).Wait();//Wait asynchronously
                    }
                }
                return version;
            }
        }
        /// <summary>
        /// 获取笔设备序列号
        /// </summary>
        private string penSerialNumber = "";
        /// <summary>
        /// 设置笔设备序列号
        /// </summary>
        public string PenSerialNumber
        {
            get
            {
                // The field starts as an empty string, so the first access always reads from the
                // device.
                if (string.IsNullOrEmpty(penSerialNumber) && penDevice != null)
                {
                    Task.Run(async () => penSerialNumber = await this.penDevice.ReadPenSerialNumberAsync()).Wait();//Wait asynchronously
                }
                return penSerialNumber;
            }
            set
            {
                if (penDevice != null)
                {
                    // The cached value changes only when the device confirms the write, through
                    // the receiver or over Bluetooth.
                    Task.Run(async () =>
                    {
                        // Any device that is not a HidPenDevice is cast to BlePenDevice for the
                        // write, and the whole write waits without a time limit.
                        if (penDevice is HidPenDevice ? await ((HidPenDevice)penDevice).WritePenSerialNumberAsync(value)
                            : await ((BlePenDevice)penDevice).WritePenSerialNumberAsync(value))
                        {
                            penSerialNumber = value;
                        }
                    }).Wait();//Wait asynchronously
                }
            }
        }
        /// <summary>
        /// 表示支持的笔功能列表以及当前设置的笔功能状态
        ///bit0-表示是否支持智能笔尖
        ///bit1-表示是否支持鼠标功能
        ///bit2-表示是否支持压力值校准
        ///bit3-表示是否支持顶端压力值校准
        ///bit4-表示是否支持传感器启用配置
        ///bit5-表示是否支持充电状态检测
        ///bit6-表示是否支持设备校准提示状态查询
        ///bit7-表示是否支持拍照配置
        /// </summary>
        /// <returns></returns>
        public bool GetSensor()
        {
            bool reslut = false;
            // This and the similar members below answer only for Bluetooth devices. A USB receiver
            // device or a missing device gives false without any device call.
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // The wait is bounded by TimeOut, unlike the property getters, so a pen that does not
            // answer costs the caller at most 5000 ms here.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).GetSensorAsync()).Wait(TimeOut);//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 启动压力值校准
        /// </summary>
        /// <returns></returns>
        public bool CalibrationSensor()
        {
            bool reslut = false;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // The result is the device call's own bool, or false when the 5000 ms wait runs out
            // before it returns.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).CalibrationSensorAsync()).Wait(TimeOut);//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 获取压力值校准状态
        /// </summary>
        /// <returns></returns>
        public bool GetCalibrateSensorStatus()
        {
            bool reslut = false;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // This only reads a status. It does not start a calibration, and it keeps the same
            // 5000 ms bound and false default.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).GetCalibrateSensorStatusAsync()).Wait(TimeOut);//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 获取充电状态
        /// </summary>
        /// <returns></returns>
        public bool GetChargeInStatus()
        {
            bool reslut = false;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // A false result can mean not charging, a device that is not Bluetooth, or a timeout.
            // The caller cannot tell these apart.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).GetChargeInStatusAsync()).Wait(TimeOut);//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 获取压力值校准参数（采样次数，采样间隔，误差阈）
        /// </summary>
        /// <returns></returns>
        public string GetPressureCalibrationParameter()
        {
            string reslut = string.Empty;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // Unlike the calls bounded by TimeOut, this parameter read waits without a time limit.
            // Non-Bluetooth devices get string.Empty.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).GetPressureCalibrationParameterAsync()).Wait();//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 获取电池校准参数（增益，偏移）
        /// </summary>
        /// <returns></returns>
        public string GetBatteryCalibrationParameter()
        {
            string reslut = string.Empty;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // It waits without a time limit, like the pressure parameter read, and returns the
            // device's string as given.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).GetBatteryCalibrationParameterAsync()).Wait();//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 获取传感器校准参数（加速度阈值X二进制4字节补码 ，加速度阈值Y二进制4字节补码），每个变量都是4个字节的值，从低字节开始，依次排列。
        /// </summary>
        /// <returns></returns>
        public string GetSensorCalibrationParameter()
        {
            string reslut = string.Empty;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // It also waits without a time limit. The string is returned unchanged, so any
            // decoding of the byte layout in the summary is left to the caller.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).GetSensorCalibrationParameterAsync()).Wait();//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 设置笔工作模式为写字模式
        /// </summary>
        public bool SetTestMode()
        {
            // Unlike the neighbouring members, this one runs for any device type, Bluetooth or USB
            // receiver, and waits without a time limit.
            if (penDevice == null)
            {
                return false;
            }
            bool reslut = false;
            Task.Run(async () => reslut= await this.penDevice.SetPenModeAsync(PenWorkingMode.WritingMode)).Wait();//Wait asynchronously
            return reslut;
        }
        /// <summary>
        ///打开或关闭笔尖变化通知
        /// </summary>
        /// <param name="enableNotify">通知状态</param>
        public bool SetPenTipNotify(NotificationStatus enableNotify)
        {
            bool reslut = false;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // Only OFF disables notifications. Every other NotificationStatus value takes the
            // enable branch.
            if (enableNotify == NotificationStatus.OFF)
            {
                Task.Run(async () => reslut = await ((BlePenDevice)penDevice).DisablePenpointNotificationAsync()).Wait(TimeOut);//Wait asynchronously
            }
            else
            {
                Task.Run(async () => reslut = await ((BlePenDevice)penDevice).EnablePenpointNotificationAsync()).Wait(TimeOut);//Wait asynchronously
            }
            return reslut;
        }
        /// <summary>
        /// 打开或关闭按键变化通知
        /// </summary>
        /// <param name="enableNotify">通知状态</param>
        public bool SetButtonNotify(NotificationStatus enableNotify)
        {
            bool reslut = false;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // Same rule as the tip notification: only OFF disables, every other value enables, and
            // each branch waits at most TimeOut.
            if (enableNotify == NotificationStatus.OFF)
            {
                Task.Run(async () => reslut = await ((BlePenDevice)penDevice).DisableButtonNotificationAsync()).Wait(TimeOut);//Wait asynchronously
            }
            else
            {
                Task.Run(async () => reslut = await ((BlePenDevice)penDevice).EnableButtonNotificationAsync()).Wait(TimeOut);//Wait asynchronously
            }
            return reslut;
        }
        /// <summary>
        /// 打开或关闭鼠标变化通知
        /// </summary>
        /// <param name="enableNotify">通知状态</param>
        public bool SetMouseNotify(NotificationStatus enableNotify)
        {
            bool reslut = false;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // The status is passed through unchanged. Here the device call chooses between on and
            // off, instead of this method picking one of two calls.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).EnableMouseNotificationAsync(enableNotify)).Wait(TimeOut);//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 启动顶端压力值校准
        /// </summary>
        /// <returns></returns>
        public bool CalibrationPressureRoof()
        {
            bool reslut = false;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // This starts the roof calibration and returns the device's bool, or false after the
            // 5000 ms bound.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).CalibrationPressureRoofAsync()).Wait(TimeOut);//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 获取顶端压力值校准状态
        /// </summary>
        /// <returns></returns>
        public bool GetCalibratePressureRoofStatus()
        {
            bool reslut = false;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // This reads the roof calibration status only, with the same bound and false default
            // as the other status reads.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).GetCalibratePressureRoofStatusAsync()).Wait(TimeOut);//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 获取顶端压力值校准参数（采样次数，采样间隔，误差阈）
        /// </summary>
        /// <returns></returns>
        public string GetPressureRoofCalibrationParameter()
        {
            string reslut = string.Empty;
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return reslut;
            }
            // Unlike GetPressureCalibrationParameter, this roof parameter read is bounded by
            // TimeOut, so a slow device yields string.Empty.
            Task.Run(async () => reslut = await ((BlePenDevice)penDevice).GetPressureRoofCalibrationParameterAsync()).Wait(TimeOut);//Wait asynchronously
            return reslut;
        }
        /// <summary>
        /// 获取压力值
        /// </summary>
        /// <returns></returns>
        public async Task<int> GetPressureAsync()
        {
            // This is the only reading exposed as an awaitable method. With no device it gives 0
            // instead of blocking or throwing.
            if (penDevice == null)
            {
                return 0;
            }
            return await this.penDevice.GetPressureAsync();
        }
        #endregion

        /// <summary>
        /// The property is set before any handler runs, so subscribers that read
        /// pen.ConnectionStatus already see the new value.
        /// </summary>
        private void PenDevice_RawConnectionStatusEvent(PenDevice pen, RawPenConnectionStatus connectionStatus)
        {
            // Both enums hold the same status bytes.
            ConnectionStatus = (PenConnectionStatus)connectionStatus;

            // On disconnect, the pen gives up the shared current-pen slot if it holds it, so
            // another pen's data can pass again. The false pen message is sent only in that case.
            if (ConnectionStatus == PenConnectionStatus.Disconnected)
            {
                lock (lockObject)
                {
                    if (currentPen == this)
                    {
                        currentPen = null;
                        WelnovoMessage.Instance.SendPenMessage(false);
                    }
                }
            }
            // The event is raised outside the lock for every status, the disconnect included.
            if (ConnectionStatusEvent != null)
            {
                ConnectionStatusEvent(this, ConnectionStatus);
            }
        }

        private void PenDevice_RawTipEvent(PenDevice pen, RawTipData rawTipData)
        {
            lock (lockObject)
            {
                // Data from a pen that is not current is dropped. With no current pen, a sample
                // with zero pressure and no tip flag is dropped too, and any other sample makes
                // this pen current.
                if (currentPen != null)
                {
                    if (currentPen != this)
                    {
                        return;
                    }
                }
                else if (rawTipData.Pressure == 0 && ((rawTipData.RawPenFlags & RawPenFlags.PenFlag_Tip) == 0))
                {
                    return;
                }
                else
                {
                    // this is the first data from this pen, so set it to be the current pen
                    currentPen = this;
                }
            }
            // Sent after the arbitration and outside the lock. The first argument is true only
            // while the tip flag is set: the tip flag with pressure 300 sends (true, 300), and
            // pressure 50 with the tip flag clear sends (false, 50).
            WelnovoMessage.Instance.SendPenMessage((rawTipData.RawPenFlags & RawPenFlags.PenFlag_Tip) != 0 ? true : false, rawTipData.Pressure);
            // send the event
            if (TipEvent != null)
            {
                TipData tipData = new TipData();
                // These casts keep the numeric value, so the public enums carry exactly the bits
                // and codes the device sent.
                tipData.ButtonFlags = (ButtonFlags)rawTipData.RawPenFlags;
                tipData.InkColor.R = rawTipData.R;
                tipData.InkColor.G = rawTipData.G;
                tipData.InkColor.B = rawTipData.B;
                tipData.InkTypes = (InkTypes)rawTipData.RawPenTypes;
                tipData.Pressure = rawTipData.Pressure;
                tipData.TiltX = rawTipData.TiltX;
                tipData.TiltY = rawTipData.TiltY;
                tipData.Timestamp = rawTipData.Timestamp;
                // Handlers run outside the lock, so a slow handler does not hold up other pens'
                // callbacks while they check currentPen.
                TipEvent(this, tipData);
            }
            lock (lockObject)
            {
                // need to release the current pen when the user leaves either state (tip or eraser)
                if (rawTipData.Pressure == 0 && ((rawTipData.RawPenFlags & RawPenFlags.PenFlag_Tip) == 0))
                {
                    currentPen = null;
                }
            }
        }

        private void PenDevice_RawMotionEvent(PenDevice pen, RawMotionExtensionData rawMotionExtensionData)
        {
            lock (lockObject)
            {
                // Unlike tip and button data, any motion sample claims a free slot, even one with
                // no flags set.
                if (currentPen != null)
                {
                    if (currentPen != this)
                    {
                        return;
                    }
                }
                else
                {
                    // this is the first data from this pen, so set it to be the current pen
                    currentPen = this;
                }
            }
            if (MotionEvent != null)
            {
                MotionData motionData = new MotionData();
                motionData.ButtonFlags = (ButtonFlags)rawMotionExtensionData.RawPenFlags;
                motionData.X = rawMotionExtensionData.X;
                motionData.Y = rawMotionExtensionData.Y;
                long x = rawMotionExtensionData.Extension0;
                long y = rawMotionExtensionData.Extension1;
                long z = rawMotionExtensionData.Extension2;
                byte TipVector = rawMotionExtensionData.TipVector;

                // Only TipVector 2 yields an angle. Every other value sets TipCos to 0.
                switch (TipVector)
                {
                    case 2:
                        {
                            // TipCos is the first extension divided by the vector's length, then
                            // negated. For example, x=3, y=0, z=4 gives 3/5=0.6, stored as -0.6.
                            // An all-zero vector divides 0 by 0.0 and yields NaN.
                            motionData.TipCos = x / Math.Sqrt(x * x + y * y + z * z) * -1;//Inverted
                            break;
                        }
                    default:
                        {
                            motionData.TipCos = 0;
                            break;
                        }
                }
                motionData.Timestamp = rawMotionExtensionData.Timestamp;
                MotionEvent(this, motionData);
            }
            lock (lockObject)
            {
                // A sample without the tip flag frees the slot after it is delivered, so a pen
                // stays current through motion data only while the tip flag stays set.
                if ((rawMotionExtensionData.RawPenFlags & RawPenFlags.PenFlag_Tip) == 0)
                {
                    currentPen = null;
                }
                else
                {
                    if (rawMotionExtensionData.RawPenFlags == RawPenFlags.PenFlag_None)
                    {
                        currentPen = null;
                    }
                }
            }
        }
        private void PenDevice_RawButtonEvent(PenDevice pen, RawButtonData rawButtonData)
        {
            lock (lockObject)
            {
                // A free slot is claimed only by a sample with some flag set. An all-clear sample
                // from a pen that is not current is dropped.
                if (currentPen != null)
                {
                    if (currentPen != this)
                    {
                        return;
                    }
                }
                else if (rawButtonData.RawPenFlags == RawPenFlags.PenFlag_None)
                {
                    return;
                }
                else
                {
                    // this is the first data from this pen, so set it to be the current pen
                    currentPen = this;
                }
            }
            if (ButtonEvent != null)
            {
                ButtonData buttonData = new ButtonData();
                buttonData.ButtonFlags = (ButtonFlags)rawButtonData.RawPenFlags;
                buttonData.Timestamp = rawButtonData.Timestamp;
                ButtonEvent(this, buttonData);
            }
            lock (lockObject)
            {
                // Releasing all buttons, which means flags equal to PenFlag_None, frees the slot
                // after that final sample has been delivered.
                if (rawButtonData.RawPenFlags == RawPenFlags.PenFlag_None)
                {
                    currentPen = null;
                }
            }
        }

        private void PenDevice_RawBatteryEvent(PenDevice pen, byte battery)
        {
            // The pushed level lets the Battery getter skip a device query. This handler takes no
            // lock and ignores currentPen, so every pen reports its battery.
            this.battery = battery;
            if (BatteryEvent!=null)
            {
                BatteryEvent(this, battery);
            }
        }

        #region HidKeyBoard
        /// <summary>
        /// 获取DongleID或者蓝牙笔笔CustomData的前9个字节
        /// </summary>
        private string dongleSerialNumber = "";
        /// <summary>
        /// 获取笔笔硬件版本号（DongleVersion）
        /// </summary>
        private string dongleVersion = "";
      
        /// <summary>
        /// 笔设备的类型
        /// </summary>
        public RawDataTypes PenConnectionType { get; private set; }
        /// <summary>
        /// 笔设备连接状态
        /// </summary>
        public PenConnectionStatus ConnectionStatus { get; private set; }

        private void PenDevice_RawTipIntelligentEvent(PenDevice pen, TipDirections tipDirection)
        {
            // NoneDirection is filtered out, so subscribers see only a real direction. Like
            // battery data, these events bypass the current-pen arbitration.
            if (tipDirection == TipDirections.NoneDirection)
            {
                return;
            }
            if (TipIntelligentEvent != null)
            {
                TipIntelligentEvent(this, tipDirection);
            }
        }
        #endregion
        #region Intelligent Pen Nib Attribute

        /// <summary>
        ///  SDK 支持鼠标功能时，获取移动速度如何调整以及支持设置移动速度如何调整
        /// </summary>
        private float mouseMoveCoefficient = -1;

        /// <summary>
        /// 获取或设置鼠标移动速度系数
        /// </summary>
        public float MouseMoveCoefficient
        {
            get
            {
                // -1 marks a value not read yet. If the device itself replies -1, the marker
                // stays, and the next access asks the device again.
                if (mouseMoveCoefficient == -1 && penDevice != null)
                {
                    Task.Run(async () => mouseMoveCoefficient = await this.penDevice.GetMouseMoveCoefficientAsync()).Wait();//Wait asynchronously
                }
                return mouseMoveCoefficient;
            }
            set
            {
                if (penDevice != null)
                {
                    Task.Run(async () =>
                    {
                        // The cache changes only when the device accepts the value. A refused
                        // value leaves the previous cache, which may still be -1 so that the
                        // getter keeps querying.
                        if (await this.penDevice.SetMouseMoveCoefficientAsync(value))
                        {
                            mouseMoveCoefficient = value;
                        }
                    }).Wait();//Wait asynchronously
                }
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        private string id;
        /// <summary>
        /// 笔设备编号，不能超过20个字节
        /// </summary>
        public string ID
        {
            get
            {
                // Same pattern as PenVersion: a null or empty cache triggers a read, and an ID
                // received from discovery skips it.
                if (string.IsNullOrEmpty(id) && penDevice != null)
                {
                    Task.Run(async () => id = await this.penDevice.GetUserIdAsync()).Wait();//Wait asynchronously
                    // Only an empty-string reply gets a single retry after 100 ms. A null reply is
                    // returned and read again on the next access.
                    if (id == string.Empty)
                    {
                        Thread.Sleep(100);
                        Task.Run(async () => id = await this.penDevice.GetUserIdAsync()).Wait();//Wait asynchronously
                    }
                }
                return id;
            }
            set
            {
                if (penDevice != null)
                {
                    Task.Run(async () =>
                    {
                        // A refused ID leaves the cached one unchanged, so the getter keeps
                        // returning the old ID.
                        if (await this.penDevice.SetUserIdAsync(value))
                        {
                            id = value;
                        }
                    }).Wait();//Wait asynchronously
                }
            }
        }
        /// <summary>
        /// 获取当前笔类型
        /// </summary>
        /// <returns></returns>
        public PenTypes PenType
        {
            get
            {
                // No cache is consulted here. Every access with a device queries it and overwrites
                // penType. The field is returned alone only without a device, where it holds the
                // enum default.
                if (penDevice == null)
                {
                    return penType;
                }
                Task.Run(async () => this.penType = await this.penDevice.GetPenTypeAsync()).Wait();//Wait asynchronously
                return penType;
            }
        }
        private PenTypes penType;
        /// <summary>
        /// 双向通讯默认添加白名单的方式可以禁用自动信道切换
        /// </summary>
        public async Task<bool> SetWhitelistAsync(string macAddress)
        {
            // The whitelist members need a USB receiver device and throw InvalidOperationException
            // otherwise, unlike the Bluetooth-only members, which return false.
            if (penDevice == null || !(penDevice is HidPenDevice))
            {
                throw new InvalidOperationException("Invalid PenDevice!");
            }
            return await ((HidPenDevice)penDevice).SetWriteWhitelistAsync(macAddress);
        }

        /// <summary>
        /// 双向通讯默认添加白名单的方式可以关闭自动信道切换
        /// </summary>
        public async Task<string> GetWhitelistAsync()
        {
            if (penDevice == null || !(penDevice is HidPenDevice))
            {
                throw new InvalidOperationException("Invalid PenDevice!");
            }
            // The whitelist comes back as the receiver's string, unparsed.
            return await ((HidPenDevice)penDevice).GetWhitelistAsync();
        }

        /// <summary>
        /// 双向通讯默认添加白名单的方式可以关闭自动信道切换
        /// </summary>
        public async Task<bool> ClearWhitelist()
        {
            if (penDevice == null || !(penDevice is HidPenDevice))
            {
                throw new InvalidOperationException("Invalid PenDevice!");
            }
            // Clearing uses the same device check and throws on a Bluetooth pen.
            return await ((HidPenDevice)penDevice).ClearWhitelistAsync();
        }
        #endregion

        /// <summary>
        /// 上电连接
        /// </summary>
        public async Task<bool> ConnectAsync()
        {
            if (penDevice == null)
            {
                return false;
            }

            // This connects to the Address captured at discovery. A wrapper without a device has
            // Address 0 and returns false before this line.
            return await this.penDevice.ConnectAsync(Address);
        }

        #region Custom Data
        /// <summary>
        /// 读取自定义数据，不超过9个字节
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public async Task<byte[]> ReadCustomDataAsync(int length)
        {
            // The buffer is allocated at the requested size before any check, so an over-long
            // request or a missing device returns that many zero bytes rather than null.
            byte[] customDatas = new byte[length];

            int count = WelnovoPenInformation.CustomDataSectorCount;
            int eachLength = WelnovoPenInformation.CustomDataSectorLength;
            if (penDevice == null || length > count* eachLength)
            {
                return customDatas;
            }
            byte[] data = new byte[eachLength];
            // Only the sectors that hold the requested length are read, and the last one only up
            // to that length. Array.Copy throws if a sector returns more than eachLength bytes.
            for (int i = 0; i < count && i * eachLength < length; i++)
            {
                // With 4-byte sectors and length 10, sectors 0, 1 and 2 are read and copy 4, 4 and
                // 2 bytes to offsets 0, 4 and 8. A reply shorter than a sector leaves the rest of
                // its span zero.
                data = await penDevice.GetCustomDataSectorAsync(i);
                Array.Copy(data, 0, customDatas, i* eachLength, Math.Min(data.Length, length - i * eachLength));
            }
            return customDatas;
        }

        /// <summary>
        /// 读取自定义数据， 20个字节
        /// </summary>
        /// <returns></returns>
        public async Task<byte[]> ReadNewCustomDataAsync()
        {
            // Without a device this returns 30 zero bytes. Otherwise the device's array is
            // returned as given, whatever its length.
            byte[] data = new byte[30];
            if (penDevice != null)
            {
                data = await penDevice.ReadNewCustomDataAsync();
            }
            return data;
        }

        /// <summary>
        /// 读取自定义数据， 26个字节
        /// </summary>
        /// <returns></returns>
        public async Task<byte[]> ReadNewCustomDataUpgradeAsync()
        {
            // Without a device this returns 33 zero bytes. Otherwise it returns the device's array
            // unchanged.
            byte[] data = new byte[33];
            if (penDevice != null)
            {
                data = await penDevice.ReadNewCustomDataUpgradeAsync();
            }
            return data;
        }

        /// <summary>
        /// 写自定义数据，不超过9个字节
        /// </summary>
        /// <param name="customData"></param>
        /// <returns></returns>
        public async Task<bool> WriteCustomDataAsync(byte[] customData)
        {
            if (penDevice == null)
            {
                return false;
            }
            // An empty array has nothing to write and fails, as a too long one does.
            if (customData.Length == 0 || customData.Length > WelnovoPenInformation.CustomDataSectorCount * WelnovoPenInformation.CustomDataSectorLength)
            {
                return false;
            }
            // count is the number of sectors, rounded up. For example, 10 bytes with 4-byte
            // sectors gives 10/4=2, plus 1 for the remainder, so 3 sectors.
            int count= customData.Length / WelnovoPenInformation.CustomDataSectorLength;
            if (customData.Length% WelnovoPenInformation.CustomDataSectorLength!=0)
            {
                count++;
            }
            // Every sector but the last is written full. The first refused write returns false at
            // once, and the sectors already written stay written.
            for (int i = 0; i < count-1; i++)
            {
                byte[] data = new byte[WelnovoPenInformation.CustomDataSectorLength];
                Array.Copy(customData, i * WelnovoPenInformation.CustomDataSectorLength, data, 0, WelnovoPenInformation.CustomDataSectorLength);

                if (!await penDevice.WriteCustomDataSectorAsync(i, data))
                {
                    return false;
                }
            }
            int index = count - 1;
            // The last sector gets only the leftover bytes, or a full sector when the length
            // divides evenly.
            int length = customData.Length % WelnovoPenInformation.CustomDataSectorLength == 0 ? WelnovoPenInformation.CustomDataSectorLength : customData.Length % WelnovoPenInformation.CustomDataSectorLength;
            // For 10 bytes with 4-byte sectors, the last sector, index 2, gets 10%4=2 bytes. For 8
            // bytes, index 1 gets a full 4.
            byte[] value=new byte[length];
            Array.Copy(customData, index * WelnovoPenInformation.CustomDataSectorLength,value, 0, length);
            return await penDevice.WriteCustomDataSectorAsync(index, value);
        }

        /// <summary>
        /// 写自定义数据，20个字节
        /// </summary>
        /// <param name="customData"></param>
        /// <returns></returns>
        public async Task<bool> WriteNewCustomDataAsync(byte[] customData)
        {
            if (penDevice == null)
            {
                return false;
            }
            // The length is not checked here. The device call gets the array exactly as passed.
            return await penDevice.WriteNewCustomDataAsync(customData);
        }

        /// <summary>
        /// 写自定义数据，26个字节
        /// </summary>
        /// <param name="customData"></param>
        /// <returns></returns>
        public async Task<bool> WriteNewCustomDataUpgradeAsync(byte[] customData)
        {
            if (penDevice == null)
            {
                return false;
            }
            // As with the 20-byte variant, only the device's answer decides success.
            return await penDevice.WriteNewCustomDataUpgradeAsync(customData);
        }
        #endregion

        /// <summary>
        /// 关机
        /// </summary>
        public void PowerOff()
        {
            if (penDevice != null)
            {
                // The returned task is not awaited, so PowerOff returns at once, and neither the
                // device's result nor its exceptions reach the caller.
                penDevice.PowerOffAsync();
            }
        }

        /// <summary>
        /// 设置笔尖颜色
        /// </summary>
        /// <param name="color"></param>
        /// <param name="isAutoReset">是否自动复位</param>
        /// <param name="lightOnTime">自动复位延时毫秒数</param>
        /// <returns></returns>
        public async Task<bool> SetPenTipColorAsync(Color color, bool isAutoReset = true, int lightOnTime = 1500)
        {
            // Only Bluetooth pens have a settable tip colour. Other devices get false with no
            // device call.
            if (penDevice == null || !(penDevice is BlePenDevice))
            {
                return false;
            }
            var blePenDevice = penDevice as BlePenDevice;
            // The pen is switched to writing mode before the colour is set. With auto reset, after
            // lightOnTime ms (1500 by default) the tip goes back to black and the pen to button
            // mode.
            await blePenDevice.SetPenModeAsync(PenWorkingMode.WritingMode);
            await blePenDevice.SetTipColorAsync(color);
            if (!isAutoReset)
            {
                // Without auto reset, the pen stays in writing mode with the new colour.
                return true;
            }
            await Task.Delay(lightOnTime);

            await blePenDevice.SetTipColorAsync(Color.Black);
            await blePenDevice.SetPenModeAsync(PenWorkingMode.ButtonMode);
            // true only means the sequence ran. The results of the mode and colour calls are not
            // checked.
            return true;
        }

        /// <summary>
        /// 设置笔尖颜色
        /// </summary>
        /// <param name="color"></param>
        /// <param name="lightOnTime">自动复位延时毫秒数</param>
        /// <returns></returns>
        public async Task<bool> SetPenTipColorAsync(Color color, int lightOnTime)
        {
            // This overload always resets, after the given delay.
            return await SetPenTipColorAsync(color, true, lightOnTime);
        }
        /// <summary>
        /// 获取或设置笔笔CustomData前9个字节
        /// </summary>
        public string DongleSerialNumber
        {
            get
            {
                if (string.IsNullOrEmpty(dongleSerialNumber))
                {
                    // Only USB receiver devices support the dongle members; a Bluetooth pen has
                    // no receiver, and gets the empty default.
                    if (penDevice == null || !(penDevice is HidPenDevice))
                    {
                        return dongleSerialNumber;
                    }
                    // The read result is cached even if it is empty, and an empty value makes the
                    // next access read again.
                    Task.Run(async () => dongleSerialNumber = await ((HidPenDevice)penDevice).GetDongleSerialNumberAsync()).Wait();//Wait asynchronously
                }
                return dongleSerialNumber;
            }
            set
            {
                if (penDevice == null || !(penDevice is HidPenDevice))
                {
                    return;
                }
                bool ret = false;
                // The cache is set only when the receiver confirms. A failed write keeps the
                // previous value and gives the caller no signal.
                Task.Run(async () => ret = await ((HidPenDevice)penDevice).SetDongleSerialNumberAsync(value)).Wait();//Wait asynchronously
                if (ret)
                {
                    dongleSerialNumber = value;
                }
            }
        }

        /// <summary>
        /// 获取笔设备硬件版本号（DongleVersion）
        /// </summary>
        public string DongleVersion
        {
            get
            {
                if (string.IsNullOrEmpty(dongleVersion))
                {
                    // A Bluetooth pen or a missing device returns the empty default without a
                    // query. The check repeats on each access, since the cache stays empty.
                    if (penDevice == null || !(penDevice is HidPenDevice))
                    {
                        return dongleVersion;
                    }
                    Task.Run(async () => dongleVersion = await ((HidPenDevice)penDevice).GetDongleVersionAsync()).Wait();//Wait asynchronously
                }
                return dongleVersion;
            }
        }
    }
}
