using Gardenor.WelnovoHidKit;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// Pen symbol device class (inherited PenDevice)
    /// </summary>
    public class HidPenDevice : PenDevice
    {
        /// <summary>
        /// Connected raw device
        /// </summary>
        Gardenor.WelnovoHidKit.HidDevice ConnectedHidDevice = null;  //HIDデバス格納変数

        #region General
        /// <summary>
        /// Connecting pen device
        /// </summary>
        /// <param name="address"></param>
        /// <returns>if it was successful to connect, true will be returned</returns>
        public override async Task<bool> ConnectAsync(ulong address)
        {
            // The address must come from the watcher's list; an address the watcher never issued
            // leaves any earlier device in place, and the connect fails instead of throwing.
            if (HidPenDeviceWatcher.HidDevicesList.ContainsKey(address))
            {
                ConnectedHidDevice = HidPenDeviceWatcher.HidDevicesList[address];
            }
            else
            {
                return false;
            }

            bool ret = false;
            if (ConnectedHidDevice != null)
            {
                // Handlers are attached before the status query so a notification that arrives
                // during the query is not lost; calling this again on the same device adds the
                // handlers a second time.
                ConnectedHidDevice.DataReceived += HidDevice_DataReceived;
                ConnectedHidDevice.DeviceRemoved += HidDevice_DeviceRemoved;
                //Get connect status
                ret = await SendCommanFactory.GetConnectStatusAsync(ConnectedHidDevice);
                // Mouse and keyboard notifications are turned off only once the pen reports as
                // connected, so the receiver stops sending them while this driver takes pen
                // events.
                if (ret)
                {
                    // The results of these two calls are ignored; the connect still reports
                    // success if either one fails.
                    await SetMouseNotificationStatusAsync(NotificationStatus.Disable);
                    await SetKeyboardNotificationStatusAsync(NotificationStatus.Disable);
                }
            }
            // False when the address is unknown or the status query fails.
            return ret;
        }
        #endregion General

        #region Setting
        /// <summary>
        /// Getting pen type
        /// </summary>
        /// <returns>if successful get this, it will return PenType</returns>
        public async override Task<PenTypes> GetPenTypeAsync()
        {
            return await SendCommanFactory.GetPenTypeAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Getting battery value
        /// </summary>
        /// <returns>if successful get this, it will return battery value.</returns>
        public async override Task<byte> GetBatteryAsync()
        {
            return await SendCommanFactory.GetBatteryAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Getting User ID
        /// </summary>
        /// <returns>if successful get this, it will return string type of User ID</returns>
        public async override Task<string> GetUserIdAsync()
        {
            return await SendCommanFactory.GetUserIdAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Set User Id
        /// </summary>
        /// <param name="userID"></param>
        /// <returns>if successful get this, it will return ture</returns>
        public async override Task<bool> SetUserIdAsync(string userID)
        {
            return await SendCommanFactory.SetUserIdAsync(ConnectedHidDevice, userID);
        }
        /// <summary>
        /// Getting version
        /// </summary>
        /// <returns>if successful get this, it will return string type of Version</returns>
        public async override Task<string> GetVersionAsync()
        {
            return await SendCommanFactory.GetPenVersionAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// PowerOff pen device
        /// </summary>
        public override void PowerOffAsync()
        {
            // Runs without awaiting; nothing tells the caller whether the pen received the
            // command.
            SendCommanFactory.PowerOff(ConnectedHidDevice);
        }
        /// <summary>
        /// Read user custom data
        /// </summary>
        /// <param name="index">index&lt; 8</param>
        /// <returns>if successful get this, it will return user custom data</returns>
        public async override Task<byte[]> GetCustomDataSectorAsync(int index)
        {
            return await SendCommanFactory.GetCustomDataAsync(ConnectedHidDevice, index);
        }
        /// <summary>
        /// Write user custom data
        /// </summary>
        /// <param name="sectorIndex">sectorIndex&lt; 8</param>
        /// <param name="customData"></param>
        /// <returns>if successful get this, it will return ture</returns>
        public async override Task<bool> WriteCustomDataSectorAsync(int sectorIndex, byte[] customData)
        {
            return await SendCommanFactory.WriteCustomDataAsync(ConnectedHidDevice, sectorIndex, customData);
        }
        /// <summary>
        /// Read user custom new data
        /// </summary>
        /// <returns>if successful get this, it will return user custom data</returns>
        public async override Task<byte[]> ReadNewCustomDataAsync()
        {
            return await SendCommanFactory.GetNewCustomDataAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Write user custom new data
        /// </summary>
        /// <param name="customData"></param>
        /// <returns>if successful get this, it will return ture</returns>
        public async override Task<bool> WriteNewCustomDataAsync(byte[] customData)
        {
            return await SendCommanFactory.WriteNewCustomDataAsync(ConnectedHidDevice, customData);
        }
        /// <summary>
        /// Setting pen working mode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async override Task<bool> SetPenModeAsync(PenWorkingMode mode)
        {
            return await SendCommanFactory.SetPenModeAsync(ConnectedHidDevice, mode);
        }
        /// <summary>
        /// Getting mouse move coefficient
        /// </summary>
        /// <returns>if successful get this, it will return mouse move coefficient value</returns>
        public async override Task<float> GetMouseMoveCoefficientAsync()
        {
            return await SendCommanFactory.GetMouseMoveCoefficientAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Setting mouse move coefficient
        /// </summary>
        /// <param name="value"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async override Task<bool> SetMouseMoveCoefficientAsync(float value)
        {
            return await SendCommanFactory.SetMouseMoveCoefficientAsync(ConnectedHidDevice, value);
        }
        /// <summary>
        /// Setting mouse notification status
        /// </summary>
        /// <param name="status"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async Task<bool> SetMouseNotificationStatusAsync(NotificationStatus status)
        {
            return await SendCommanFactory.SetMouseNotificationAsync(ConnectedHidDevice, status);
        }
        /// <summary>
        /// Setting keyboard notification status
        /// </summary>
        /// <param name="status"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async Task<bool> SetKeyboardNotificationStatusAsync(NotificationStatus status)
        {
            return await SendCommanFactory.SetKeyboardNotificationAsync(ConnectedHidDevice, status);
        }
        /// <summary>
        /// Setting nib notification status
        /// </summary>
        /// <param name="status"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async Task<bool> SetNibNotificationStatusAsync(NotificationStatus status)
        {
            return await SendCommanFactory.SetNibNotificationAsync(ConnectedHidDevice, status);
        }
        #endregion Setting

        #region HID Device Event
        /// <summary>
        /// HID Divice Deivce removed 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HidDevice_DeviceRemoved(object sender, EventArgs e)
        {
            rawConnectionStatusEvent?.Invoke(this, RawPenConnectionStatus.Disconnected);
            // The event is raised before the field is cleared, so handlers still see the device
            // attached; any later command is then sent with a null device.
            ConnectedHidDevice = null;
        }
        /// <summary>
        /// Received notification data from HID divice.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void HidDevice_DataReceived(object sender, DataReceivedEventArgs args)
        {
            // An empty report is dropped; byte 1 holds the notification type and the payload
            // starts at byte 2.
            if (args.Data.Length != 0)
            {
                byte[] data = args.Data;
                // Report types 0x05 and 0x06 are received but deliberately produce no event;
                // battery level is taken from type 0x07 instead.
                switch (data[1])
                {
                    case 0x01:
                        ConnectionStatusNotify(data);
                        break;
                    case 0x02:
                        MotionNotify(data);
                        break;
                    case 0x03:
                        ButtonNotify(data);
                        break;
                    case 0x04:
                        TipDataNotify(data);
                        break;
                    case 0x05:
                        //データはバッテリー残量、バッテリー残量による処理は必要なし
                        break;
                    case 0x06:
                        //データはIncrease and Decrease the pressure notification.(増減圧通知データ)
                        break;
                    case 0x07:
                        BatteryNotify(data);
                        break;
                    case 0x08:
                        TipIntelligentNotify(data);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Getting notification contains pen button data
        /// </summary>
        /// <param name="data"></param>
        private void ButtonNotify(byte[] data)
        {
            // Byte 2 holds the button flags and byte 3 a one-byte timestamp, so the timestamp
            // wraps after 255.
            RawButtonData rawButtonData = new RawButtonData
            {
                RawPenFlags = (RawPenFlags)data[2],
                Timestamp = data[3],
            };
            rawButtonEvent?.Invoke(this, rawButtonData);
        }
        /// <summary>
        /// Getting tip notification data
        /// </summary>
        /// <param name="data"></param>
        private void TipDataNotify(byte[] data)
        {
            // BytesToStruct returns null when the report is shorter than the struct, and the
            // report is then dropped.
            if (BytesToStruct(data, 2, typeof(RawTipData)) is RawTipData tip)
            {
                rawTipEvent?.Invoke(this, tip);
            }
        }
        /// <summary>
        /// Getting motion notification data
        /// </summary>
        /// <param name="data"></param>
        private void MotionNotify(byte[] data)
        {
            if (BytesToStruct(data, 2, typeof(RawMotionExtensionData)) is RawMotionExtensionData motion)
            {
                rawMotionEvent?.Invoke(this, motion);
            }
        }
        /// <summary>
        /// Pen connection status notification,
        /// switching mouse and keyboard notification according to the connection status
        /// </summary>
        /// <param name="data"></param>
        private async void ConnectionStatusNotify(byte[] data)
        {
            // Byte 2 is cast straight to the enum, so values outside it still reach the event.
            RawPenConnectionStatus rawStatus = (RawPenConnectionStatus)data[2];

            // Any status other than disconnected keeps mouse and keyboard off; both branches for
            // ConnectedMouse and the default give Disable.
            NotificationStatus status = NotificationStatus.Disable;
            if (rawStatus == RawPenConnectionStatus.ConnectedMouse)
            {
                status = NotificationStatus.Disable;
            }
            else if (rawStatus == RawPenConnectionStatus.Disconnected)
            {
                // Once the pen drops, the receiver goes back to sending mouse and keyboard input
                // so the system can still use it.
                status = NotificationStatus.Enable;
            }
            // async void: an exception thrown here cannot be caught by the caller, and the event
            // below fires only after both settings are answered.
            await SetMouseNotificationStatusAsync(status);
            await SetKeyboardNotificationStatusAsync(status);

            // Handlers receive the raw status even when either setting call failed.
            rawConnectionStatusEvent?.Invoke(this, rawStatus);
        }
        /// <summary>
        /// Getting notification contains battery power
        /// </summary>
        /// <param name="data"></param>
        private void BatteryNotify(byte[] data)
        {
            byte battery = data[2];
            rawBatteryEvent?.Invoke(this, battery);
        }
        /// <summary>
        /// Getting notification contains Intelligent direction
        /// </summary>
        /// <param name="data"></param>
        private void TipIntelligentNotify(byte[] data)
        {
            TipDirections tipDirections = TipDirections.None;
            // Byte 2 selects the axis: 0x01 gives positive or negative, anything else gives left
            // or right. Byte 3 gives the side, where 0x01 is the first and 0x02 the second, and
            // any other value leaves None.
            if (data[2] == 0x01)
            {
                if (data[3] == 0x01) { tipDirections = TipDirections.Positive; }
                else if (data[3] == 0x02) { tipDirections = TipDirections.Negative; }
            }
            else
            {
                if (data[3] == 0x01) { tipDirections = TipDirections.Left; }
                else if (data[3] == 0x02) { tipDirections = TipDirections.Right; }
            }

            rawTipIntelligentEvent?.Invoke(this, tipDirections);
        }

        /// <summary>
        /// Converting bytes array to specified struct
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="index"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static object BytesToStruct(byte[] bytes, int index, Type type)
        {
            object structure = new object();
            int size = Marshal.SizeOf(type);

            // The struct must fit in the bytes from the start index on; a shorter report gives
            // null.
            if (size > bytes.Length - index)
            {
                return null;
            }

            // Unmanaged memory is released in finally, so it is freed even when the copy or
            // conversion throws.
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, index, structPtr, size);
                structure = Marshal.PtrToStructure(structPtr, type);
            }
            catch (Exception ex)
            {
                // Rethrowing with throw ex replaces the original stack trace with this frame.
                throw ex;
            }
            finally
            {
                Marshal.FreeHGlobal(structPtr);
            }
            return structure;
        }


        /// <summary>
        /// Setting whitelist
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async Task<bool> SetWriteWhitelistAsync(string macAddress)
        {

            return await SendCommanFactory.SetWhitelistAsync(ConnectedHidDevice, macAddress);
        }
        /// <summary>
        /// Getting whitelist
        /// </summary>
        /// <returns>if successful get this, it will return MAC address</returns>
        public async Task<string> GetWhitelistAsync()
        {
            return await SendCommanFactory.GetWhitelistAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Clearing whitelist
        /// </summary>
        /// <returns>if successful set this, it will return true</returns>
        public async Task<bool> ClearWhitelistAsync()
        {
            return await SendCommanFactory.ClearWhitelistAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Getting dongle version
        /// </summary>
        /// <returns>if successful get this, it will return string type of version</returns>
        public async Task<string> GetDongleVersionAsync()
        {
            return await SendCommanFactory.GetDongleVersionAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Getting dongle serial number
        /// </summary>
        /// <returns>if successful get this, it will return dongle serial number</returns>
        public async Task<string> GetDongleSerialNumberAsync()
        {
            return await SendCommanFactory.GetDongleSerialNumberAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Setting dongle serial number
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns>if successful set this, it will return ture</returns>
        public async Task<bool> SetDongleSerialNumberAsync(string serialNumber)
        {
            return await SendCommanFactory.SetDongleSerialNumberAsync(ConnectedHidDevice, serialNumber);
        }
        /// <summary>
        /// Getting pen tip pressure
        /// </summary>
        /// <returns>if successful set this, it will return pressure value</returns>
        public async override Task<int> GetPressureAsync()
        {
            return await SendCommanFactory.GetPressureAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Getting pen serial number
        /// </summary>
        /// <returns>if successful get this, it will return pen serial number</returns>
        public async override Task<string> ReadPenSerialNumberAsync()
        {
            return await SendCommanFactory.GetPenSerialNumberAsync(ConnectedHidDevice);
        }
        /// <summary>
        /// Setting pen serial number
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns>if successful set this, it will return ture</returns>
        public async Task<bool> WritePenSerialNumberAsync(string serialNumber)
        {
            return await SendCommanFactory.SetPenSerialNumberAsync(ConnectedHidDevice, serialNumber);
        }
        /// <summary>
        /// The receiver has no command for the upgraded custom data layout.
        /// </summary>
        public override Task<byte[]> ReadNewCustomDataUpgradeAsync()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The receiver has no command for the upgraded custom data layout.
        /// </summary>
        public override Task<bool> WriteNewCustomDataUpgradeAsync(byte[] customData)
        {
            throw new NotSupportedException();
        }
        #endregion HID Device Event
    }
}
