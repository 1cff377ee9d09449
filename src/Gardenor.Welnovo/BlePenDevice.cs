using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

using Gardenor.Welnovo.Data;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// Pen device over Bluetooth LE (inherited PenDevice). A command of PenOrder ([0] length,
    /// [1] command, [2] 00, parameters) is written to the config characteristic and the pen's reply
    /// is read back from it: [0] length, [1] reply code, [2] 01, data from [3]; it counts when it
    /// begins with the PenResultOrder code. Button, tip, motion and battery data arrive as
    /// notifications of their characteristics.
    /// </summary>
    public class BlePenDevice : PenDevice
    {
        /// <summary>
        /// Connected Bluetooth device
        /// </summary>
        BluetoothLEDevice bluetoothLEDevice = null;

        /// <summary>
        /// The pen's characteristics by UUID, found when connecting.
        /// </summary>
        readonly Dictionary<Guid, GattCharacteristic> characteristics = new Dictionary<Guid, GattCharacteristic>();

        /// <summary>
        /// One command at a time, since each reply is read from the characteristic the command was
        /// written to.
        /// </summary>
        readonly SemaphoreSlim commandLock = new SemaphoreSlim(1);

        /// <summary>
        /// Reply data follows the length, the reply code and the status byte.
        /// </summary>
        const int FirstDataIndex = 3;

        /// <summary>
        /// Serial numbers are 17 bytes, as the receiver's.
        /// </summary>
        const int SerialNumberLength = 17;

        #region General
        /// <summary>
        /// Connecting pen device
        /// </summary>
        /// <param name="address">Bluetooth address from the watcher</param>
        /// <returns>if it was successful to connect, true will be returned</returns>
        public override async Task<bool> ConnectAsync(ulong address)
        {
            bluetoothLEDevice = await BluetoothLEDevice.FromBluetoothAddressAsync(address);
            if (bluetoothLEDevice == null)
            {
                return false;
            }
            // Attached before the service query, which connects the pen, so that change is reported.
            bluetoothLEDevice.ConnectionStatusChanged += BluetoothLEDevice_ConnectionStatusChanged;
            GattDeviceServicesResult servicesResult = await bluetoothLEDevice.GetGattServicesAsync();
            if (servicesResult.Status != GattCommunicationStatus.Success)
            {
                return false;
            }
            foreach (GattDeviceService service in servicesResult.Services)
            {
                GattCharacteristicsResult result = await service.GetCharacteristicsAsync();
                if (result.Status == GattCommunicationStatus.Success)
                {
                    foreach (GattCharacteristic characteristic in result.Characteristics)
                    {
                        characteristics[characteristic.Uuid] = characteristic;
                    }
                }
            }
            // Each handler is attached before its notifications are enabled, so none is lost.
            Guid[] notifications =
            {
                BleCharacteristicUUID.ButtonCharacteristic, BleCharacteristicUUID.StylusDataCharacteristic,
                BleCharacteristicUUID.AirMouseExtensionCharacteristic, BleCharacteristicUUID.BatteryLevelCharacteristic,
            };
            foreach (Guid uuid in notifications)
            {
                GattCharacteristic characteristic;
                if (!characteristics.TryGetValue(uuid, out characteristic))
                {
                    return false;
                }
                characteristic.ValueChanged += Characteristic_ValueChanged;
                if (await characteristic.WriteClientCharacteristicConfigurationDescriptorAsync(
                    GattClientCharacteristicConfigurationDescriptorValue.Notify) != GattCommunicationStatus.Success)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion General

        #region Setting
        /// <summary>
        /// Getting pen type
        /// </summary>
        /// <returns>if successful get this, it will return PenType, else PenTypes.Invalid</returns>
        public async override Task<PenTypes> GetPenTypeAsync()
        {
            byte[] reply = await SendCommandAsync(PenOrder.GetPenType, PenResultOrder.GetPenType);
            return reply == null ? PenTypes.Invalid : (PenTypes)reply[FirstDataIndex];
        }
        /// <summary>
        /// Getting battery value, the level of the standard battery service
        /// </summary>
        /// <returns>if successful get this, it will return battery value, else 0</returns>
        public async override Task<byte> GetBatteryAsync()
        {
            byte[] value = await ReadAsync(BleCharacteristicUUID.BatteryLevelCharacteristic);
            return value == null || value.Length == 0 ? (byte)0 : value[0];
        }
        /// <summary>
        /// Getting User ID: the user custom data begins with it, UserIDLength bytes padded with FF
        /// like the member id of the advertisement.
        /// </summary>
        /// <returns>if successful get this, it will return string type of User ID</returns>
        public async override Task<string> GetUserIdAsync()
        {
            byte[] value = await ReadAsync(BleCharacteristicUUID.UserCustomDataCharacteristic);
            return value == null ? string.Empty : BlePenDeviceWatcher.GetUserID(value.Take(WelnovoPenInformation.UserIDLength).ToArray());
        }
        /// <summary>
        /// Set User Id: writes the user custom data, the id padded with FF.
        /// </summary>
        /// <param name="userID">at most UserIDLength bytes as UTF-8</param>
        /// <returns>if successful set this, it will return true</returns>
        public async override Task<bool> SetUserIdAsync(string userID)
        {
            byte[] idBytes = Encoding.UTF8.GetBytes(userID);
            if (idBytes.Length > WelnovoPenInformation.UserIDLength)
            {
                return false;
            }
            byte[] value = Enumerable.Repeat((byte)0xFF, WelnovoPenInformation.UserCustomDataTotalLength).ToArray();
            Array.Copy(idBytes, value, idBytes.Length);
            return await WriteAsync(BleCharacteristicUUID.UserCustomDataCharacteristic, value);
        }
        /// <summary>
        /// Getting version
        /// </summary>
        /// <returns>major.minor.build (the build little-endian), or empty</returns>
        public async override Task<string> GetVersionAsync()
        {
            byte[] reply = await SendCommandAsync(PenOrder.GetVersion, PenResultOrder.GetVersion);
            if (reply == null)
            {
                return string.Empty;
            }
            return reply[FirstDataIndex] + "." + reply[FirstDataIndex + 1] + "." + (reply[FirstDataIndex + 2] + reply[FirstDataIndex + 3] * 256);
        }
        /// <summary>
        /// PowerOff pen device: back to the default mode first, as through the receiver; the pen
        /// answers the power-off by going away, so its reply is not checked.
        /// </summary>
        public override async void PowerOffAsync()
        {
            if (await SetPenModeAsync(PenWorkingMode.Default))
            {
                await SendCommandAsync(PenOrder.PowerOff, string.Empty);
            }
        }
        /// <summary>
        /// Read user custom data
        /// </summary>
        /// <param name="index">sector index, sent 1-based</param>
        /// <returns>the sector, zeros if the read fails</returns>
        public async override Task<byte[]> GetCustomDataSectorAsync(int index)
        {
            byte[] datas = new byte[WelnovoPenInformation.CustomDataSectorLength];
            byte[] reply = await SendCommandAsync(PenOrder.ReadCustomData, PenResultOrder.ReadCustomData, (byte)(index + 1));
            if (reply != null)
            {
                Array.Copy(reply, FirstDataIndex, datas, 0, datas.Length);
            }
            return datas;
        }
        /// <summary>
        /// Write user custom data; a short sector is padded with FF, so the pen always receives a
        /// full one.
        /// </summary>
        /// <param name="sectorIndex">sector index, sent 1-based</param>
        /// <param name="customData">at most CustomDataSectorLength bytes</param>
        /// <returns>if successful get this, it will return ture</returns>
        public async override Task<bool> WriteCustomDataSectorAsync(int sectorIndex, byte[] customData)
        {
            if (customData.Length > WelnovoPenInformation.CustomDataSectorLength)
            {
                return false;
            }
            byte[] parameters = Enumerable.Repeat((byte)0xFF, WelnovoPenInformation.CustomDataSectorLength + 1).ToArray();
            parameters[0] = (byte)(sectorIndex + 1);
            Array.Copy(customData, 0, parameters, 1, customData.Length);
            return await IsCorrectResultAsync(PenOrder.WriteCustomData, PenResultOrder.WriteCustomData, parameters);
        }
        /// <summary>
        /// Read user custom new data: the 14-byte button block, then the motion sector (index 1); a
        /// failed read leaves its part zero.
        /// </summary>
        /// <returns>30 bytes</returns>
        public async override Task<byte[]> ReadNewCustomDataAsync()
        {
            int buttonLength = WelnovoPenInformation.ButtomCustomDataTotalLength;
            byte[] datas = new byte[buttonLength + WelnovoPenInformation.MotionCustomDataLength];
            byte[] reply = await SendCommandAsync(PenOrder.GetKeyValue, PenResultOrder.GetKeyValue);
            if (reply != null)
            {
                Array.Copy(reply, FirstDataIndex, datas, 0, buttonLength);
            }
            byte[] motionDatas = await GetCustomDataSectorAsync(1);
            Array.Copy(motionDatas, 0, datas, buttonLength, motionDatas.Length);
            return datas;
        }
        /// <summary>
        /// Write user custom new data: bytes 0 to 11 go out as the button block (the prefix 0x3A,
        /// the low byte of their sum, the 12 bytes), bytes 12 to 27 as the motion sector, only once
        /// the button block is acknowledged.
        /// </summary>
        /// <param name="customData">at least 28 bytes</param>
        /// <returns>if successful get this, it will return ture</returns>
        public async override Task<bool> WriteNewCustomDataAsync(byte[] customData)
        {
            int length = WelnovoPenInformation.ButtonCustomDataLength;
            byte[] buttonData = new byte[WelnovoPenInformation.ButtomCustomDataTotalLength];
            buttonData[0] = WelnovoPenInformation.ButtonCustomDataPrefix;
            buttonData[1] = (byte)customData.Take(length).Sum(b => b);
            Array.Copy(customData, 0, buttonData, 2, length);
            if (!await IsCorrectResultAsync(PenOrder.SetKeyValue, PenResultOrder.SetKeyValue, buttonData))
            {
                return false;
            }
            byte[] motionData = new byte[WelnovoPenInformation.MotionCustomDataLength];
            Array.Copy(customData, length, motionData, 0, motionData.Length);
            return await WriteCustomDataSectorAsync(1, motionData);
        }
        /// <summary>
        /// Setting pen working mode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async override Task<bool> SetPenModeAsync(PenWorkingMode mode)
        {
            return await IsCorrectResultAsync(PenOrder.SetWorkMode, PenResultOrder.SetWorkMode, (byte)mode);
        }
        /// <summary>
        /// Getting mouse move coefficient: the raw step maps as (raw+1)/10
        /// </summary>
        /// <returns>if successful get this, it will return mouse move coefficient value, else -1</returns>
        public async override Task<float> GetMouseMoveCoefficientAsync()
        {
            byte[] reply = await SendCommandAsync(PenOrder.GetMouseMoveCoefficient, PenResultOrder.GetMouseMoveCoefficient);
            return reply == null ? -1.0f : (reply[FirstDataIndex] + 1) / 10.0f;
        }
        /// <summary>
        /// Setting mouse move coefficient, the inverse of the read mapping
        /// </summary>
        /// <param name="value"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async override Task<bool> SetMouseMoveCoefficientAsync(float value)
        {
            return await IsCorrectResultAsync(PenOrder.SetMouseMoveCoefficient, PenResultOrder.SetMouseMoveCoefficient, (byte)((int)(value * 10) - 1));
        }
        /// <summary>
        /// Getting pen tip pressure. The pen has no pressure command: its stylus data
        /// characteristic holds the latest tip data.
        /// </summary>
        /// <returns>the pressure, 0 if there is none</returns>
        public async override Task<int> GetPressureAsync()
        {
            byte[] value = await ReadAsync(BleCharacteristicUUID.StylusDataCharacteristic);
            return value != null && HidPenDevice.BytesToStruct(value, 0, typeof(RawTipData)) is RawTipData tip ? tip.Pressure : 0;
        }
        /// <summary>
        /// Getting pen serial number
        /// </summary>
        /// <returns>the 17 bytes as UTF-8, padding NULs included, as through the receiver</returns>
        public async override Task<string> ReadPenSerialNumberAsync()
        {
            byte[] reply = await SendCommandAsync(PenOrder.ReadSerialNumber, PenResultOrder.ReadSerialNumber);
            return reply == null ? string.Empty : Encoding.UTF8.GetString(reply, FirstDataIndex, SerialNumberLength);
        }
        /// <summary>
        /// Setting pen serial number, padded with NULs to 17 bytes
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns>if successful set this, it will return true</returns>
        public async Task<bool> WritePenSerialNumberAsync(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber) || Encoding.UTF8.GetByteCount(serialNumber) > SerialNumberLength)
            {
                return false;
            }
            byte[] parameters = new byte[SerialNumberLength];
            Encoding.UTF8.GetBytes(serialNumber, 0, serialNumber.Length, parameters, 0);
            return await IsCorrectResultAsync(PenOrder.WriteSerialNumber, PenResultOrder.WriteSerialNumber, parameters);
        }
        /// <summary>
        /// The pen's command table has no command for the upgraded custom data layout.
        /// </summary>
        public override Task<byte[]> ReadNewCustomDataUpgradeAsync()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The pen's command table has no command for the upgraded custom data layout.
        /// </summary>
        public override Task<bool> WriteNewCustomDataUpgradeAsync(byte[] customData)
        {
            throw new NotSupportedException();
        }
        #endregion Setting

        #region Sensor and calibration
        /// <summary>
        /// Getting the sensor: the reply's data byte must be the sensor's 0x6A
        /// </summary>
        public async Task<bool> GetSensorAsync()
        {
            return await IsCorrectResultAsync(PenOrder.GetSensor, PenResultOrder.GetSensor);
        }
        /// <summary>
        /// Starting pressure calibration
        /// </summary>
        public async Task<bool> CalibrationSensorAsync()
        {
            return await IsCorrectResultAsync(PenOrder.CalibrationSensor, PenResultOrder.CalibrationSensor);
        }
        /// <summary>
        /// Getting calibration status; true when the pen answers, as through the receiver
        /// </summary>
        public async Task<bool> GetCalibrateSensorStatusAsync()
        {
            return await IsCorrectResultAsync(PenOrder.GetCalibrateSensorStatus, PenResultOrder.GetCalibrateSensorStatus);
        }
        /// <summary>
        /// Getting charge-in status; true when the pen answers that it is charging (data byte 1),
        /// as through the receiver
        /// </summary>
        public async Task<bool> GetChargeInStatusAsync()
        {
            byte[] reply = await SendCommandAsync(PenOrder.GetChargeInStatus, PenResultOrder.GetChargeInStatus);
            return reply != null && reply[FirstDataIndex] == 1;
        }
        /// <summary>
        /// Getting pressure calibration parameters, the data bytes as hex
        /// </summary>
        public async Task<string> GetPressureCalibrationParameterAsync()
        {
            return await GetParameterAsync(PenOrder.GetPressureCalibrationParameter, PenResultOrder.GetPressureCalibrationParameter);
        }
        /// <summary>
        /// Getting battery calibration parameters, the data bytes as hex
        /// </summary>
        public async Task<string> GetBatteryCalibrationParameterAsync()
        {
            return await GetParameterAsync(PenOrder.GetBatteryCalibrationParameter, PenResultOrder.GetBatteryCalibrationParameter);
        }
        /// <summary>
        /// Getting sensor calibration parameters, the data bytes as hex
        /// </summary>
        public async Task<string> GetSensorCalibrationParameterAsync()
        {
            return await GetParameterAsync(PenOrder.GetSensorCalibrationParameter, PenResultOrder.GetSensorCalibrationParameter);
        }
        /// <summary>
        /// The pen's command table has no pressure roof commands.
        /// </summary>
        public Task<bool> CalibrationPressureRoofAsync()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The pen's command table has no pressure roof commands.
        /// </summary>
        public Task<bool> GetCalibratePressureRoofStatusAsync()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The pen's command table has no pressure roof commands.
        /// </summary>
        public Task<string> GetPressureRoofCalibrationParameterAsync()
        {
            throw new NotSupportedException();
        }
        #endregion Sensor and calibration

        #region Notification and colour
        public async Task<bool> EnablePenpointNotificationAsync()
        {
            return await IsCorrectResultAsync(PenOrder.EnablePenTip, PenResultOrder.EnablePenTip);
        }
        public async Task<bool> DisablePenpointNotificationAsync()
        {
            return await IsCorrectResultAsync(PenOrder.DisabledPenTip, PenResultOrder.DisabledPenTip);
        }
        public async Task<bool> EnableButtonNotificationAsync()
        {
            return await IsCorrectResultAsync(PenOrder.EnableButton, PenResultOrder.EnableButton);
        }
        public async Task<bool> DisableButtonNotificationAsync()
        {
            return await IsCorrectResultAsync(PenOrder.DisabledButton, PenResultOrder.DisabledButton);
        }
        /// <summary>
        /// Setting mouse notification status, passed on to the pen
        /// </summary>
        public async Task<bool> EnableMouseNotificationAsync(NotificationStatus enableNotify)
        {
            return await IsCorrectResultAsync(PenOrder.SetMouse, PenResultOrder.SetMouse, (byte)enableNotify);
        }
        /// <summary>
        /// Setting tip colour
        /// </summary>
        public async Task<bool> SetTipColorAsync(Color color)
        {
            return await IsCorrectResultAsync(PenOrder.SetTipColor, PenResultOrder.SetTipColor, color.R, color.G, color.B);
        }
        #endregion Notification and colour

        #region Bluetooth Device Event
        /// <summary>
        /// Connection status of the Bluetooth device; both enums hold 0 disconnected, 1 connected.
        /// </summary>
        private void BluetoothLEDevice_ConnectionStatusChanged(BluetoothLEDevice sender, object args)
        {
            rawConnectionStatusEvent?.Invoke(this, (RawPenConnectionStatus)sender.ConnectionStatus);
        }
        /// <summary>
        /// Notification data, parsed into the same structures as the receiver's frames; a value
        /// too short for its structure is dropped.
        /// </summary>
        private void Characteristic_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
            byte[] data = args.CharacteristicValue.ToArray();
            if (sender.Uuid == BleCharacteristicUUID.ButtonCharacteristic)
            {
                if (HidPenDevice.BytesToStruct(data, 0, typeof(RawButtonData)) is RawButtonData button)
                {
                    rawButtonEvent?.Invoke(this, button);
                }
            }
            else if (sender.Uuid == BleCharacteristicUUID.StylusDataCharacteristic)
            {
                if (HidPenDevice.BytesToStruct(data, 0, typeof(RawTipData)) is RawTipData tip)
                {
                    rawTipEvent?.Invoke(this, tip);
                }
            }
            else if (sender.Uuid == BleCharacteristicUUID.AirMouseExtensionCharacteristic)
            {
                if (HidPenDevice.BytesToStruct(data, 0, typeof(RawMotionExtensionData)) is RawMotionExtensionData motion)
                {
                    rawMotionEvent?.Invoke(this, motion);
                }
            }
            else if (sender.Uuid == BleCharacteristicUUID.BatteryLevelCharacteristic && data.Length > 0)
            {
                rawBatteryEvent?.Invoke(this, data[0]);
            }
        }
        #endregion Bluetooth Device Event

        #region Internal method
        /// <summary>
        /// Sends one command (a PenOrder code and its parameters) and reads the reply.
        /// </summary>
        /// <returns>the reply when it begins with the result code, else null (no pen, a failed
        /// write or read, a refused command)</returns>
        private async Task<byte[]> SendCommandAsync(string order, string result, params byte[] parameters)
        {
            byte[] command = Enumerable.Range(0, order.Length / 2)
                .Select(i => Convert.ToByte(order.Substring(i * 2, 2), 16)).Concat(parameters).ToArray();
            await commandLock.WaitAsync();
            try
            {
                byte[] reply = await WriteAsync(BleCharacteristicUUID.ConfigCharacteristic, command)
                    ? await ReadAsync(BleCharacteristicUUID.ConfigCharacteristic) : null;
                // Result codes are uppercase hex, as BitConverter writes bytes.
                return reply != null && BitConverter.ToString(reply).Replace("-", string.Empty).StartsWith(result, StringComparison.Ordinal) ? reply : null;
            }
            finally
            {
                commandLock.Release();
            }
        }

        private async Task<bool> IsCorrectResultAsync(string order, string result, params byte[] parameters)
        {
            return await SendCommandAsync(order, result, parameters) != null;
        }

        private async Task<string> GetParameterAsync(string order, string result)
        {
            byte[] reply = await SendCommandAsync(order, result);
            return reply == null ? string.Empty : BitConverter.ToString(reply, FirstDataIndex).Replace("-", string.Empty);
        }

        private async Task<byte[]> ReadAsync(Guid uuid)
        {
            GattCharacteristic characteristic;
            if (!characteristics.TryGetValue(uuid, out characteristic))
            {
                return null;
            }
            GattReadResult result = await characteristic.ReadValueAsync(BluetoothCacheMode.Uncached);
            return result.Status == GattCommunicationStatus.Success ? result.Value.ToArray() : null;
        }

        private async Task<bool> WriteAsync(Guid uuid, byte[] value)
        {
            GattCharacteristic characteristic;
            return characteristics.TryGetValue(uuid, out characteristic)
                && await characteristic.WriteValueAsync(value.AsBuffer()) == GattCommunicationStatus.Success;
        }
        #endregion Internal method
    }
}
