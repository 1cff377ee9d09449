/*
 * Admits arriving pens one at a time, connects them, keeps their per-pen state in static
 * dictionaries, and turns their button, motion and tip events into notifications and mouse input.
 * The constructor loads connection limits from a setting file and subscribes to arrivals; AppStart
 * and AppStop start and stop the controller's watchers. An arrival that passes the checks in
 * WelnovoPenController_ReceivedPenEvent gets its handlers, and WelnovoPenConnect registers it
 * through GetWelnovoPenData; a status other than Connected undoes that registration. isConnecting
 * and the connect counter are changed under a lock shared by all instances. The tip double-click
 * state is shared by all pens of one instance.
 */
using Gardenor.Welnovo;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// SDK控制类
    /// </summary>
    public class SDKManager
    {
        /// <summary>
        /// WelnovoPen控制
        /// </summary>
        private readonly WelnovoPenController welnovoPenController = null;
        /// <summary>
        /// Switches pen input on when a pen registers and off when the last pen leaves.
        /// </summary>
        private DeviceServiceFactory deviceServiceFactor = new DeviceServiceFactory();

        /// <summary>
        /// 蓝牙最大连接数
        /// </summary>
        private int ConnectMaxCount = 0;
        /// <summary>
        /// 蓝牙最小连接数
        /// </summary>
        private short ConnectMinRSSI = 0;
        /// <summary>
        /// 连接状态
        /// </summary>
        private bool isConnecting = false;

        /// <summary>
        /// 计数型Timer
        /// </summary>
        private System.Timers.Timer timer = null;
        /// <summary>
        /// 取第一次抬起信息
        /// </summary>
        private int upCount = 0;
        /// <summary>
        /// 状态
        /// </summary>
        private bool isClick = false;

        /// <summary>
        /// Ticks every 5 s while a connection attempt runs; together with connectTimerCount it
        /// clears isConnecting if the attempt hangs.
        /// </summary>
        private System.Timers.Timer connectTimer = null;

        /// <summary>
        /// 计数型Timer
        /// </summary>
        private int connectTimerCount = 0;

        /// <summary>
        /// 构造
        /// </summary>
        public SDKManager()
        {
            //创建skrzziePen
            welnovoPenController = WelnovoPenController.Default;
            // Every pen that arrives is passed through the admission checks in
            // WelnovoPenController_ReceivedPenEvent before a connection is attempted.
            welnovoPenController.PenArrivalEvent += WelnovoPenController_ReceivedPenEvent;
            // Only sets ConnectMinRSSI and ConnectMaxCount, which stay 0 if the file cannot be
            // read.
            LoadSetting();

            ConfigurationMansger.InitConfigureData();

            // The 240 ms ticks measure the window in which a second left or right tip direction
            // counts as a double click; see Timer_Elapsed.
            timer = new System.Timers.Timer(240d);
            timer.Elapsed += Timer_Elapsed;
            timer.Enabled = false;

            // Both timers start disabled; GetMotionClickTypeAndTipUp and WelnovoPenConnect turn
            // them on.
            connectTimer = new System.Timers.Timer(5000d);
            connectTimer.Elapsed += ConnectTimer_Elapsed;
            connectTimer.Enabled = false;
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public bool AppStart()
        {
            // The flags are combined, so one call starts both plug and Bluetooth watching.
            return AppStart(WatcherTypes.Plug | WatcherTypes.Bluetooth);
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public bool AppStart(WatcherTypes watcherType)
        {
            // Arrivals are watched for the HID application type only.
            return welnovoPenController.StartWatch(ApplicationTypes.HID, watcherType);
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public bool AppStop()
        {
            return AppStop(WatcherTypes.Plug | WatcherTypes.Bluetooth);
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public bool AppStop(WatcherTypes watcherType)
        {
            // Stops only the watchers named in the flags; the other watchers keep running.
            return welnovoPenController.StopWatch(watcherType);
        }


        /// <summary>
        /// 处理事件
        /// </summary>
        /// <param name="args"></param>
        private void WelnovoPenController_ReceivedPenEvent(ReceivedPenEventArgs args)
        {
            //较验连接状态
            lock (lockObject)
            {
                if(args.DeviceType == RawDataTypes.Wireless)
                {
                    System.Console.WriteLine(string.Format("设备ID:{0},设备类型：{1}", args.ID, args.DeviceType));
                }

                // Only one connection runs at a time. An arrival during a connect is dropped, not
                // queued.
                if (isConnecting)
                {
                    return;
                }
                if(args.DeviceType == RawDataTypes.BLE)
                {
                    // If no setting was loaded, ConnectMaxCount is 0 and every count is at least
                    // 0, so every BLE arrival stops here. With a limit of 2 and two BLE pens
                    // registered, a third pen is refused.
                    if(WelnovoPenDictonary.GetBLEConnectedCount() >= ConnectMaxCount)
                    {
                        return;
                    }
                    // Pens with no ID, or with a signal below ConnectMinRSSI, are ignored.
                    if (string.IsNullOrEmpty(args.ID) || args.RSSI < ConnectMinRSSI)
                    {
                        return;
                    }
                    // An empty bound list admits any address; a non-empty list admits only the
                    // addresses in it.
                    if (WelnovoPenBoundDictonary.Keys.Count > 0 && !WelnovoPenBoundDictonary.IsExist(args.Address))
                    {
                        return;
                    }
                }                
                // Set under the same lock as the check, so an arrival on another thread cannot
                // pass the check before this connect starts.
                isConnecting = true;
            }

            //创建Pen
            WelnovoPen welnovoPen = welnovoPenController.CreateWelnovoPen(args);
            welnovoPen.ConnectionStatusEvent += WelnovoPen_ConnectionStatusEvent;
            welnovoPen.BatteryEvent += WelnovoPen_BatteryEvent;
            welnovoPen.ButtonEvent += WelnovoPen_ButtonEvent;
            welnovoPen.MotionEvent += WelnovoPen_MotionEvent;
            welnovoPen.TipEvent += WelnovoPen_TipEvent;
            welnovoPen.TipIntelligentEvent += WelnovoPen_TipIntelligentEvent;
            WelnovoPenConnect(welnovoPen);
        }

        /// <summary>
        /// 链接状态事件
        /// </summary>
        private void WelnovoPen_ConnectionStatusEvent(WelnovoPen pen, PenConnectionStatus connectionStatus)
        {
            if (connectionStatus != PenConnectionStatus.Connected)
            {   
                // A pen whose information was never stored, such as one with an empty ID at
                // registration, is skipped. After the first cleanup the entry is gone, so a
                // repeated non-Connected status does nothing.
                PenInformation penInformation = WelnovoPenInformationDictonary.GetPenInformation(pen);
                if(penInformation == null)
                {
                    return;
                }

                //断开链接
                penInformation.PenStatus = PenStatus.Disconnected;
                // Every per-pen entry is dropped before the disconnected notification, so handlers
                // of that notification no longer find the pen in WelnovoPenDictonary.
                WelnovoPenInformationDictonary.RemovePenInformation(pen);
                UserPreferenceDictonary.RemoveUserPreference(pen);                
                WelnovoPenMouseMoveDictonary.RemoveMouseMoveStatus(pen);
                WelnovoPenMouseDragDictonary.RemoveMouseDragStatus(pen);
                WelnovoPenButtonManagerDictonary.RemoveButtonManager(pen);
                WelnovoPenButtonStatusDictonary.RemoveButtonStatus(pen);
                WelnovoPenButtonUseStatusDictonary.RemoveButtonUseStatus(pen);
                WelnovoPenMotionStatusDictonary.RemoveMotionUseStatus(pen);
                WelnovoPenDictonary.RemoveWelnovoPen(pen);
                PenEventNotifyManager.OnConnectionStatusChanged(pen, penInformation);
                // Pen input is switched off only when no pen of any connection type is left.
                if(WelnovoPenDictonary.Count == 0)
                {
                    deviceServiceFactor.EnablePen(false);
                }
            }
            else
            {
                // BLE pens are registered by WelnovoPenConnect once ConnectAsync returns true, so
                // registering them here as well would do the work twice.
                if (pen.PenConnectionType == RawDataTypes.BLE)
                {
                    return;
                }
                GetWelnovoPenData(pen);
            }
        }
        /// <summary>
        /// 电量事件
        /// </summary>
        private void WelnovoPen_BatteryEvent(WelnovoPen pen, byte battery)
        {
            // A pen already in the dictionary is stored again under its current address; an
            // unregistered pen is not added here.
            if(WelnovoPenDictonary.IsExistWelnovoPen(pen))
            {
                WelnovoPenDictonary.AddWelnovoPen(pen.Address, pen);
            }

            if (WelnovoPenInformationDictonary.IsExistWelnovoPen(pen))
            {
                PenInformation penInformation = WelnovoPenInformationDictonary.GetPenInformation(pen);
                if (penInformation == null)
                {
                    return;
                }
                penInformation.Battery = battery;
                WelnovoPenInformationDictonary.AddPenInformation(pen, penInformation);

                //电量事件
                PenEventNotifyManager.OnBatteryChanged(pen,battery);
            }
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        private void WelnovoPen_ButtonEvent(WelnovoPen pen, ButtonData buttonData)
        {
            //获取用户配置参数
            UserPreference? userPreferenceSetting = UserPreferenceDictonary.GetUserPreference(pen);
            // A pen with no stored preference ignores button events entirely; its ButtonManager is
            // not even looked up.
            if (userPreferenceSetting == null)
            {
                return;
            }

            ButtonManager buttonClickManager = GetButtonManager(pen);
            UserPreference userPreference = userPreferenceSetting.Value;
            // Each helper passes the same flags to its own button's detector and may act at once:
            // a double click for the shortcut, a long press for the page keys. The results are
            // collected into one FunctionKey.
            FunctionKey buttonFunctionStatus = new FunctionKey()
            {
                ShortcutKey = ShortcutButtonEvent(buttonClickManager,buttonData.ButtonFlags, userPreference.ShortcutKeyDoubleClick.data),
                PageUpKey = PageUpButtonEvent(buttonClickManager,buttonData.ButtonFlags,userPreference.PageUpKeySetting.data),
                PageDownKey = PageDownButtonEvent(buttonClickManager,buttonData.ButtonFlags,userPreference.PageDownKeySetting.data)
            };
            //记录按钮状态
            WelnovoPenButtonStatusDictonary.AddButtonStatus(pen,buttonFunctionStatus);

            // The status is stored even when all three results are None, but only a result with
            // some action is notified.
            if (buttonFunctionStatus.ShortcutKey == KeyOperationTypes.None
                && buttonFunctionStatus.PageUpKey == KeyOperationTypes.None
                && buttonFunctionStatus.PageDownKey == KeyOperationTypes.None)
            {
                return;
            }
            PenEventNotifyManager.OnPenButton(pen,buttonFunctionStatus);
        }

        /// <summary>
        /// 动作事件
        /// </summary>
        private void WelnovoPen_MotionEvent(WelnovoPen pen, MotionData motionData)
        {
            ButtonManager buttonClickManager = GetButtonManager(pen);
            KeyOperationTypes mouseButtonClickType = buttonClickManager.mouseButtonClick.GetMotionPressType(motionData);
            // The mode comes from the preference stored under the pen's address; see
            // WelnovoPenFactory.GetSkyMouseStatus.
            SkyMouseTypes skyMouseStatus = WelnovoPenFactory.GetSkyMouseStatus(pen.Address);
            switch (mouseButtonClickType)
            {
                case KeyOperationTypes.DoubleClick:

                    // An upright BLE pen reports the double click as an upright event and sends
                    // nothing else.
                    if (pen.PenConnectionType == RawDataTypes.BLE)
                    {
                        if (Math.Abs(motionData.TipCos) > 0.8)
                        {
                            PenEventNotifyManager.OnPenUpright(pen, KeyOperationTypes.DoubleClick);
                            return;
                        }
                    }
                    // In Mouse mode the double click is sent and the motion notification is
                    // skipped. In other modes control falls through to the pointer checks and the
                    // notification below.
                    if (skyMouseStatus == SkyMouseTypes.Mouse) 
                    {
                        MotionButton.DoubleClick(pen);
                        return;
                    }
                    break;
                case KeyOperationTypes.LongPressDown:
                    // An upright BLE pen starts no pointer movement and gets no notification for
                    // this long press.
                    if (pen.PenConnectionType == RawDataTypes.BLE)
                    {
                        if (Math.Abs(motionData.TipCos) > 0.8)
                        {
                            return;
                        }
                    }
                    // The move and drag flags are kept per pen, so later packets with the mouse
                    // button held know whether to move or to drag.
                    WelnovoPenMouseMoveDictonary.AddMouseMoveStatus(pen, true);
                    break;
                case KeyOperationTypes.LongPressUp:
                    WelnovoPenMouseMoveDictonary.AddMouseMoveStatus(pen, false);
                    break;
                case KeyOperationTypes.LongPressExtensionDown:
                    WelnovoPenMouseDragDictonary.AddMouseDragStatus(pen, true);
                    break;
                case KeyOperationTypes.LongPressExtensionUp:
                    // The button-up packet is sent before the drag flag is cleared, which ends any
                    // drag that DragStart began.
                    MotionButton.DragStop(pen);
                    WelnovoPenMouseDragDictonary.AddMouseDragStatus(pen, false);
                    break;
            }

            // Pointer data is sent only while the mouse button bit is set in this packet. If both
            // flags are on, a move packet and then a drag packet go out with the same offsets.
            if ((motionData.ButtonFlags & ButtonManager.MouseButton) != 0)
            {
                if (WelnovoPenMouseMoveDictonary.GetMouseMoveStatus(pen))
                {
                    MotionButton.LongPressDown(pen, motionData.X, motionData.Y);
                }


                if (WelnovoPenMouseDragDictonary.GetMouseDragStatus(pen))
                {
                    MotionButton.DragStart(pen, motionData.X, motionData.Y);
                    // A drag packet ends the handler, so drag movement raises no motion
                    // notification.
                    return;
                }
            }

            if (mouseButtonClickType != KeyOperationTypes.None)
            {
                PenEventNotifyManager.OnPenMotion(pen, mouseButtonClickType, skyMouseStatus);
            }
        }

        /// <summary>
        /// tip事件
        /// </summary>
        private void WelnovoPen_TipEvent(WelnovoPen pen, TipData tipData)
        {
        }

        /// <summary>
        /// tip事件
        /// </summary>
        private void WelnovoPen_TipIntelligentEvent(WelnovoPen pen, TipDirections tipDirection)
        {
            KeyOperationTypes keyOperationTypes = GetMotionClickTypeAndTipUp(pen, tipDirection);

            if (keyOperationTypes != KeyOperationTypes.None)
            {
                PenEventNotifyManager.OnPenUpright(pen, keyOperationTypes);
            }
        }

        /// <summary>
        /// Left and Right alternate between Click and DoubleClick using isClick and the 240 ms
        /// timer; any other direction gives None. For example, Left at 0 ms gives Click and starts
        /// the timer. Right at 300 ms, before the second tick near 480 ms clears isClick, gives
        /// DoubleClick. isClick and upCount are instance fields, so turns from different pens count
        /// toward the same pair.
        /// </summary>
        private KeyOperationTypes GetMotionClickTypeAndTipUp(WelnovoPen pen, TipDirections tipDirection)
        {
            if (tipDirection == TipDirections.Left || tipDirection == TipDirections.Right)
            {
                if (isClick)
                {
                    isClick = false;
                    upCount = 0;
                    timer.Enabled = false;
                    timer.Stop();
                    return KeyOperationTypes.DoubleClick;
                }
                else
                {
                    isClick = true;
                    upCount = 1;
                    timer.Enabled = true;
                    timer.Start();
                    return KeyOperationTypes.Click;
                }
            }
            return KeyOperationTypes.None;
        }




        /// <summary>
        /// 蓝牙笔链接
        /// </summary> 
        private async void WelnovoPenConnect(WelnovoPen pen)
        {
            try
            {
                // Setting connectTimerCount to 1 arms the watchdog. Ticks at 5 s and 10 s raise it
                // to 2 and then 3, and at 3 ResetConnectStatus clears isConnecting even if
                // ConnectAsync has not yet returned.
                lock (lockObject)
                {
                    connectTimerCount = 1;
                    connectTimer.Enabled = true;
                    connectTimer.Start();
                }
                // Registration follows only a successful connect; a false result or an exception
                // leaves the pen unregistered.
                if (await pen.ConnectAsync())
                {
                    GetWelnovoPenData(pen);
                }
            }
            catch (Exception ex)
            {
                // The method is async void, so exceptions are caught here rather than reaching a
                // caller.
                System.Console.WriteLine(string.Format("设备连接失败：{0}", ex));
            }
            finally
            {
                lock (lockObject)
                {
                    // Runs after success, failure or exception alike, so the next arrival is
                    // admitted once this attempt ends.
                    ResetConnectStatus();
                }
            }
        }

        /// <summary>
        /// 获取笔数据
        /// </summary>
        /// <param name="pen"></param>
        /// <returns></returns>
        private bool GetWelnovoPenData(WelnovoPen pen)
        {
            PenInformation penInformation = new PenInformation()
            {
                BluetoothAddress = pen.Address,
                Battery = pen.Battery,
                RSSI = pen.RSSI,
                UserID = pen.ID,
                PenStatus = PenStatus.Connected
            };
            // A pen with an empty ID gets no dictionary entries and no notification.
            if (penInformation.UserID == string.Empty)
            {
                return false;
            }

            // Pens are keyed by address, so a pen that reconnects with the same address replaces
            // its earlier entry. Motion and button use both start enabled.
            WelnovoPenDictonary.AddWelnovoPen(pen.Address, pen);
            WelnovoPenInformationDictonary.AddPenInformation(pen, penInformation);
            WelnovoPenButtonUseStatusDictonary.AddButtonUseStatus(pen, true);
            WelnovoPenMotionStatusDictonary.AddMotionUseStatus(pen, true);
            WelnovoPenUserPreferenceFactory.Get(pen);

            PenEventNotifyManager.OnConnectionStatusChanged(pen, penInformation);

            // After the add above the count is normally at least 1, so pen input is switched on at
            // each registration. If that fails, false is returned after the pen has already been
            // registered and announced.
            if(WelnovoPenDictonary.Count > 0)
            {
                if(!deviceServiceFactor.EnablePen(true))
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        private KeyOperationTypes ShortcutButtonEvent(ButtonManager buttonClickManager, ButtonFlags flag, byte[] datas)
        {
            // Only a double click on the shortcut button acts here; a single click arrives through
            // the SingleClickEvent handler attached in GetButtonManager.
            KeyOperationTypes shortcutButtonsType = buttonClickManager.shortcutButtonClick.GetButtonClickType(flag);

            if (shortcutButtonsType == KeyOperationTypes.DoubleClick)
            {
                ShortcutButton.DoubleClick(buttonClickManager.welnovoPen,datas);
            }
            return shortcutButtonsType;
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        private KeyOperationTypes PageUpButtonEvent(ButtonManager buttonClickManager, ButtonFlags flag, byte[] datas)
        {
            KeyOperationTypes pageUpButtonsType = buttonClickManager.pageUpButtonClick.GetButtonClickType(flag);
            WelnovoPen welnovoPen = buttonClickManager.welnovoPen;

            // Page up acts here on long-press down only; single clicks reach PageUpButton.Click
            // through the handler set in GetButtonManager.
            if (pageUpButtonsType == KeyOperationTypes.LongPressDown)
            {
                PageUpButton.LongPressDown(welnovoPen,datas);
            }
            return pageUpButtonsType;
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        private KeyOperationTypes PageDownButtonEvent(ButtonManager buttonClickManager, ButtonFlags flag, byte[] datas)
        {
            KeyOperationTypes pageDownButtonsType = buttonClickManager.pageDownButtonClick.GetButtonClickType(flag);
            WelnovoPen welnovoPen = buttonClickManager.welnovoPen;

            // Same rule as page up: long-press down acts here, and single clicks go through the
            // attached handler.
            if (pageDownButtonsType == KeyOperationTypes.LongPressDown)
            {
                PageDownButton.LongPressDown(welnovoPen, datas);
            }
            return pageDownButtonsType;
        }



        private ButtonManager GetButtonManager(WelnovoPen pen)
        {
            // A new manager is built on every call and discarded when the pen already has one
            // stored. Handlers are attached only to a manager that then gets stored, so each
            // stored manager gets exactly one set of handlers.
            ButtonManager buttonClickManager = new ButtonManager(pen);
            if (WelnovoPenButtonManagerDictonary.IsExistWelnovoPen(pen))
            {
                buttonClickManager = WelnovoPenButtonManagerDictonary.GetButtonManager(pen);
            }
            else
            {
                buttonClickManager.shortcutButtonClick.SingleClickEvent += ShortcutButton.Click;
                buttonClickManager.pageUpButtonClick.SingleClickEvent += PageUpButton.Click;
                buttonClickManager.pageDownButtonClick.SingleClickEvent += PageDownButton.Click;
                // The motion detector's single click goes to MotionButton.Click, which applies the
                // upright check and the mouse mode itself.
                buttonClickManager.mouseButtonClick.SingleClickEvent += MotionButton.Click;
                WelnovoPenButtonManagerDictonary.AddButtonManager(pen, buttonClickManager);
            }
            return buttonClickManager;
        }


        /// <summary>
        /// Starting from upCount 1, the first tick makes it 2 and the second makes it 3, which
        /// closes the double-click window after about 480 ms. When upCount is 0 the tick does
        /// nothing.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (upCount > 0)
            {
                upCount++;
                if (upCount >= 3)
                {
                    upCount = 0;
                    isClick = false;
                    timer.Enabled = false;
                    timer.Stop();
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Takes the same lock as the arrival and connect paths, so the counter and isConnecting
        /// cannot change during an admission check.
        /// </summary>
        private void ConnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (lockObject)
            {
                if (connectTimerCount > 0)
                {
                    connectTimerCount++;
                    if (connectTimerCount > 2)
                    {
                        ResetConnectStatus();
                    }
                }
            }
        }

        /// <summary>
        /// 重置链接状态
        /// </summary>
        private void ResetConnectStatus()
        {
            // Callers in this class hold lockObject when they call this.
            isConnecting = false;
            // Zeroing the counter also stops a tick that is already queued from counting toward
            // another reset.
            connectTimerCount = 0;
            connectTimer.Enabled = false;
            connectTimer.Stop();
        }

        /// <summary>
        /// 读取配置
        /// </summary>
        private void LoadSetting()
        {
            // The settings are read from Setting\WelnovoPen.setting under the application base
            // directory.
            string SettingFileFullName = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), @"Setting\WelnovoPen.setting");
            WelnovoPenSetting welnovoPenSetting = null;

            try
            {
                // Deserialization errors and other failures are caught below and leave the setting
                // null, so both limits keep their default of 0.
                using (Stream stream = File.OpenRead(SettingFileFullName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(WelnovoPenSetting));
                    welnovoPenSetting = (WelnovoPenSetting)serializer.Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                if(ex is FileNotFoundException || ex is DirectoryNotFoundException)
                {
                    welnovoPenSetting = null;
                    return;
                }
            }

            if(welnovoPenSetting == null)
            {
                return;
            }

            // The limits are applied only when the whole file deserialized.
            ConnectMinRSSI = welnovoPenSetting.RSSI;
            ConnectMaxCount = welnovoPenSetting.MaxCount;
        }


        /// <summary>
        /// Static, so all SDKManager instances share one admission lock, while each instance has
        /// its own isConnecting flag.
        /// </summary>
        private static readonly object lockObject = new object();


    }
}
