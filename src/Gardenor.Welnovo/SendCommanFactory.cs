/*
 * Wraps the vendor HID protocol of a pen and its receiver as static async calls, each returning a
 * typed value or a success flag. A public method builds a command as a hex string, a fixed code
 * plus any arguments. SendVenderCommandAsync turns the hex pairs into a fixed-length buffer that
 * starts with 3 and sends it on a worker thread with retries. IsCorrectResultAsync then checks
 * reply bytes 1 to 3 against the expected code. Getters take their values from reply byte 4
 * onward. On a null device or a missing or mismatched reply they return a default, such as false,
 * 0, an empty string, Color.Empty or a zeroed array.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Globalization;
using System.Drawing;

using Gardenor.WelnovoHidKit;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// Builds vendor commands for the pen and its receiver from hex strings, sends them, and checks
    /// the reply code. A reply whose payload is read is copied into the caller's own buffer, so
    /// commands sent at the same time from several threads keep their replies apart.
    /// </summary>
    public static class SendCommanFactory
    {
        /// <summary>
        /// Connected only when the reply code matches and reply byte 4 equals 1. Every other value,
        /// a missing reply or a null device gives false.
        /// </summary>
        public static async Task<bool> GetConnectStatusAsync(HidDevice hidDevice)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            ret = await IsCorrectResultAsync(hidDevice, HidCommandSendData.ConnectStatus, HidCommandReceviedResult.ConnectStatus, resultDataBytes);
            lock (LockObj)
            {
                if (ret && resultDataBytes[4] == 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reply byte 4 is cast straight to PenTypes, so a byte with no named member still comes
        /// back as that number. PenTypes.Invalid is returned only when there is no device or no
        /// matching reply.
        /// </summary>
        public static async Task<PenTypes> GetPenTypeAsync(HidDevice hidDevice)
        {
            const byte FirstDataIndex = 4;

            PenTypes penType = PenTypes.Invalid;
            if (hidDevice == null)
            {
                return penType;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            var ret = await IsCorrectResultAsync(hidDevice, HidCommandSendData.GetPenType, HidCommandReceviedResult.GetPenType, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    penType = (PenTypes)resultDataBytes[FirstDataIndex];
                }
            }

            return penType;
        }

        /// <summary>
        /// A failed read returns 0, so a caller cannot tell it apart from a reported level of 0.
        /// </summary>
        public static async Task<byte> GetBatteryAsync(HidDevice hidDevice)
        {
            const byte FirstDataIndex = 4;

            byte battery = 0;
            if (hidDevice == null)
            {
                return battery;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            var ret = await IsCorrectResultAsync(hidDevice, HidCommandSendData.GetBattery, HidCommandReceviedResult.Battery, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    battery = resultDataBytes[FirstDataIndex];
                }
            }

            return battery;
        }

        /// <summary>
        /// Copies UserIDLength bytes from reply byte 4, decodes them as UTF-8 and keeps the text
        /// before the first NUL. When no NUL is present, the whole decoded block is returned.
        /// </summary>
        public static async Task<string> GetUserIdAsync(HidDevice hidDevice)
        {
            string id = string.Empty;
            if (hidDevice == null)
            {
                return id;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, HidCommandSendData.ReadUserID, HidCommandReceviedResult.ReadUserID, resultDataBytes);
            if (ret)
            {
                const byte FirstDataIndex = 4;
                byte[] idBytes = new byte[WelnovoPenInformation.UserIDLength];
                lock (LockObj)
                {
                    Array.Copy(resultDataBytes, FirstDataIndex, idBytes, 0, idBytes.Length);
                }

                id = Encoding.UTF8.GetString(idBytes).Split('\0')[0];
            }

            return id;
        }

        public static async Task<bool> SetUserIdAsync(HidDevice hidDevice, string userId)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            StringBuilder command = new StringBuilder();
            command.Append(HidCommandSendData.WriteUSerID);

            // A NUL is appended to the user ID before encoding, so GetUserIdAsync can find the end
            // of the text when it splits on '\0'.
            byte[] userBytes = Encoding.UTF8.GetBytes(userId + "\0");
            foreach (var by in userBytes)
            {
                // Each UTF-8 byte becomes two uppercase hex digits, which SendVenderCommandAsync
                // parses back pair by pair.
                command.Append(by.ToString("X2"));
            }

            ret = await IsCorrectResultAsync(hidDevice, command.ToString(), HidCommandReceviedResult.WriteUserID);
            return ret;
        }

        /// <summary>
        /// Builds "major.minor.build" from reply bytes 4 to 7, with the build number stored low
        /// byte first.
        /// </summary>
        public static async Task<string> GetPenVersionAsync(HidDevice hidDevice)
        {
            const byte FirstDataIndex = 4;

            string version = string.Empty;
            if (hidDevice == null)
            {
                return version;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, PenOrder.GetVersion, PenResultOrder.GetVersion, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    // Little-endian 16-bit value. For example, bytes 6 and 7 of 0x34 and 0x12 give
                    // 52 + 18 * 256 = 4660, so bytes 4 to 7 of 1, 2, 0x34, 0x12 produce
                    // "1.2.4660".
                    int build = resultDataBytes[FirstDataIndex + 2] + resultDataBytes[FirstDataIndex + 3] * 256;
                    version = resultDataBytes[FirstDataIndex].ToString() + "." +
                        resultDataBytes[FirstDataIndex + 1].ToString() + "." + build.ToString();
                }
            }

            return version;
        }

        /// <summary>
        /// There is no null check here. A null device makes SendVenderCommandAsync return null,
        /// IsCorrectResultAsync returns false, and the result is the failure value -1.
        /// </summary>
        public static async Task<float> GetMouseMoveCoefficientAsync(HidDevice hidDevice)
        {
            const byte FirstDataIndex = 4;

            float cofficient = -1.0f;
            byte[] resultDataBytes = new byte[OrderLenght];
            var ret = await IsCorrectResultAsync(hidDevice, PenOrder.GetMouseMoveCoefficient, PenResultOrder.GetMouseMoveCoefficient, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    // The device stores the coefficient minus 0.1 in tenths. A byte of 14 reads
                    // back as (14 + 1) / 10 = 1.5.
                    cofficient = (resultDataBytes[FirstDataIndex] + 1) / 10.0f;
                }
            }

            return cofficient;
        }

        public static async Task<bool> SetMouseMoveCoefficientAsync(HidDevice hidDevice, float value)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            string order = PenOrder.SetMouseMoveCoefficient;
            // This is the inverse of the read formula. For 1.5, (int)(15.0) - 1 = 14 is sent as
            // "0E". Multiplying by 10 and casting truncates anything finer than a tenth.
            order += ((int)(value * 10) - 1).ToString("X2");
            ret = await IsCorrectResultAsync(hidDevice, order, PenResultOrder.SetMouseMoveCoefficient);
            return ret;
        }

        /// <summary>
        /// Returns sector data as hex text, not bytes. The reply code is checked by hand here
        /// instead of through IsCorrectResultAsync.
        /// </summary>
        public static async Task<string> ReadCustomDataAsync(HidDevice hidDevice, int sectorIndex)
        {
            string data = string.Empty;
            if (hidDevice == null)
            {
                return data;
            }

            if (sectorIndex >= WelnovoPenInformation.CustomDataSectorCount)
            {
                return data;
            }

            string order = PenOrder.ReadCustomData;
            // Sectors are numbered from 1 on the wire, so sectorIndex 0 is sent as "01".
            order += (sectorIndex + 1).ToString("X2");
            var resultBytes = await SendVenderCommandAsync(hidDevice, order);
            string sendResult = BytesToString(resultBytes);
            if (string.IsNullOrEmpty(sendResult))
            {
                return data;
            }

            // In the hex text each byte is two characters. Characters 2 to 7 are reply bytes 1 to
            // 3, the reply code.
            string result = sendResult.Substring(2, 6);
            if (result == PenResultOrder.ReadCustomData)
            {
                // 32 hex characters are the 16 bytes starting at reply byte 4.
                data = sendResult.Substring(8, 32);
            }

            return data;
        }

        /// <summary>
        /// Byte version of ReadCustomDataAsync. It returns a CustomDataSectorLength array, which
        /// stays all zeros when the device is null or the reply does not match.
        /// </summary>
        public static async Task<byte[]> GetCustomDataAsync(HidDevice hidDevice, int sectorIndex)
        {
            byte[] datas = new byte[WelnovoPenInformation.CustomDataSectorLength];
            if (hidDevice == null || sectorIndex > WelnovoPenInformation.CustomDataSectorCount)
            {
                return datas;
            }

            string command = PenOrder.ReadCustomData;
            command += (sectorIndex + 1).ToString("X2");
            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, command, PenResultOrder.ReadCustomData, resultDataBytes);
            if (ret)
            {
                Array.Copy(resultDataBytes, 4, datas, 0, datas.Length);
            }

            return datas;
        }

        /// <summary>
        /// Concatenates the button block hex and the motion sector hex. When the button read fails
        /// it returns empty without asking for the motion sector. A failed motion read adds
        /// nothing.
        /// </summary>
        public static async Task<string> ReadNewCustomDataAsync(HidDevice hidDevice)
        {
            string data = string.Empty;
            if (hidDevice == null)
            {
                return data;
            }

            data = await ReadButtonCustomDataAsync(hidDevice);
            if (data == string.Empty)
            {
                return data;
            }

            data += await ReadMotionCustomDataAsync(hidDevice);
            return data;
        }

        /// <summary>
        /// Places the button block at offset 0 and the motion sector at ButtomCustomDataTotalLength
        /// in one 30-byte array. Any part whose read failed stays zero.
        /// </summary>
        public static async Task<byte[]> GetNewCustomDataAsync(HidDevice hidDevice)
        {
            byte[] datas = new byte[30];
            if (hidDevice == null)
            {
                return datas;
            }

            byte[] buttonDatas = await GetButtonCustomDataAsync(hidDevice);
            Array.Copy(buttonDatas, 0, datas, 0, buttonDatas.Length);

            byte[] motionDatas = await GetMotionCustomDataAsync(hidDevice);
            Array.Copy(motionDatas, 0, datas, WelnovoPenInformation.ButtomCustomDataTotalLength, motionDatas.Length);

            return datas;
        }

        /// <summary>
        /// Writes one sector. Data shorter than CustomDataSectorLength is padded with 0xFF, so the
        /// command always carries a full sector. Data longer than the sector, or an index past the
        /// last sector, returns false before anything is sent.
        /// </summary>
        public static async Task<bool> WriteCustomDataAsync(HidDevice hidDevice, int sectorIndex, byte[] customData)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            var sectorLength = WelnovoPenInformation.CustomDataSectorLength;
            if ((sectorIndex >= WelnovoPenInformation.CustomDataSectorCount) || (customData.Length > sectorLength))
            {
                return ret;
            }

            StringBuilder command = new StringBuilder();
            command.Append(PenOrder.WriteCustomData);
            command.Append((sectorIndex + 1).ToString("X2"));

            for (int i = 0; i < customData.Length; i++)
            {
                command.Append(customData[i].ToString("X2"));
            }

            // Padding example: with a 16-byte sector and 3 data bytes, 3 hex pairs are followed by
            // 13 "FF" pairs.
            for (int i = customData.Length; i < sectorLength; i++)
            {
                command.Append("FF");
            }

            ret = await IsCorrectResultAsync(hidDevice, command.ToString(), PenResultOrder.WriteCustomData);
            return ret;
        }

        /// <summary>
        /// customData holds the button bytes first, then the motion bytes. It must be at least
        /// ButtonCustomDataLength + MotionCustomDataLength long, or Array.Copy throws. The motion
        /// sector is written only after the button block write succeeds.
        /// </summary>
        public static async Task<bool> WriteNewCustomDataAsync(HidDevice hidDevice, byte[] customData)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            byte[] buttonCustomData = new byte[WelnovoPenInformation.ButtonCustomDataLength];
            Array.Copy(customData, 0, buttonCustomData, 0, buttonCustomData.Length);
            byte[] buttonData = new byte[WelnovoPenInformation.ButtomCustomDataTotalLength];
            // Button block layout: byte 0 is the fixed prefix, byte 1 is the sum of the button
            // bytes, and the button bytes follow from byte 2.
            buttonData[0] = WelnovoPenInformation.ButtonCustomDataPrefix;
            for (int i = 0; i < buttonCustomData.Length; i++)
            {
                // The byte sum wraps modulo 256. For example, 0x80 + 0x90 = 0x110 stores 0x10.
                buttonData[1] += buttonCustomData[i];
            }

            Array.Copy(buttonCustomData, 0, buttonData, 2, buttonCustomData.Length);
            ret = await WriteButtonCustomDataAsync(hidDevice, buttonData);
            if (!ret)
            {
                return false;
            }

            byte[] motionCustomData = new byte[WelnovoPenInformation.MotionCustomDataLength];
            Array.Copy(customData, WelnovoPenInformation.ButtonCustomDataLength, motionCustomData, 0, motionCustomData.Length);
            ret = await WriteMotionCustomDataAsync(hidDevice, motionCustomData);
            return ret;
        }

        public static async Task<bool> SetMouseNotificationAsync(HidDevice hidDevice, NotificationStatus status)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            // The status enum value is appended as one hex byte after the command code. The same
            // pattern is used for the keyboard and nib switches below.
            var order = HidCommandSendData.EnableHIDMouse + ((byte)status).ToString("X2");
            ret = await IsCorrectResultAsync(hidDevice, order, HidCommandReceviedResult.EnableHIDMouse);
            return ret;
        }

        public static async Task<bool> SetKeyboardNotificationAsync(HidDevice hidDevice, NotificationStatus status)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            var order = HidCommandSendData.EnableHIDKeyboard + ((byte)status).ToString("X2");
            ret = await IsCorrectResultAsync(hidDevice, order, HidCommandReceviedResult.EnableHIDKeyboard);
            return ret;
        }

        public static async Task<bool> SetNibNotificationAsync(HidDevice hidDevice, NotificationStatus status)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            var order = HidCommandSendData.EnbaleHIDNib + ((byte)status).ToString("X2");
            ret = await IsCorrectResultAsync(hidDevice, order, HidCommandReceviedResult.EnbaleHIDNib);
            return ret;
        }

        /// <summary>
        /// The pen is first put back into PenWorkingMode.Default, and the power-off command is sent
        /// only if that succeeds. The reply to power-off is not checked. Because the method is
        /// async void, callers cannot await it or see its outcome.
        /// </summary>
        public static async void PowerOff(HidDevice hidDevice)
        {
            if (hidDevice == null)
            {
                return;
            }

            bool ret = await SetPenModeAsync(hidDevice, PenWorkingMode.Default);
            if (ret)
            {
                await SendVenderCommandAsync(hidDevice, PenOrder.PowerOff);
            }
        }

        public static async Task<bool> SetPenModeAsync(HidDevice hidDevice, PenWorkingMode mode)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            string order = PenOrder.SetWorkMode + ((byte)mode).ToString("X2");
            ret = await IsCorrectResultAsync(hidDevice, order, PenResultOrder.SetWorkMode);
            return ret;
        }

        /// <summary>
        /// Pressure is read big-endian from reply bytes 6 and 7; bytes 4 and 5 are not used. For
        /// example, 0x01 and 0x2C give 256 + 44 = 300.
        /// </summary>
        public static async Task<int> GetPressureAsync(HidDevice hidDevice)
        {
            const byte FirstDataIndex = 4;

            int pressure = 0;
            if (hidDevice == null)
            {
                return pressure;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, HidCommandSendData.GetPressure, HidCommandReceviedResult.GetPressure, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    pressure = (resultDataBytes[FirstDataIndex + 2] << 8) + resultDataBytes[FirstDataIndex + 3];
                }
            }

            return pressure;
        }

        /// <summary>
        /// Returns only whether the reply code matched. No sensor values are taken from the reply.
        /// </summary>
        public static async Task<bool> GetSensorAsync(HidDevice hidDevice)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            ret = await IsCorrectResultAsync(hidDevice, PenOrder.GetSensor, PenResultOrder.GetSensor);
            return ret;
        }

        public static async Task<bool> CalibrationSensorAsync(HidDevice hidDevice)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            ret = await IsCorrectResultAsync(hidDevice, PenOrder.CalibrationSensor, PenResultOrder.CalibrationSensor);
            return ret;
        }

        public static async Task<bool> GetChargeInStatusAsync(HidDevice hidDevice)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            ret = await IsCorrectResultAsync(hidDevice, PenOrder.GetChargeInStatus, PenResultOrder.GetChargeInStatus, resultDataBytes);
            // Charging only when the pen answers and its data byte 4 equals 1.
            return ret && resultDataBytes[4] == 1;
        }

        /// <summary>
        /// Color.FromArgb with three arguments sets alpha to 255, so a successful read never equals
        /// Color.Empty.
        /// </summary>
        public static async Task<Color> GetNibLightColorAsync(HidDevice hidDevice)
        {
            const byte FirstDataIndex = 4;

            var color = Color.Empty;
            if (hidDevice == null)
            {
                return color;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, PenOrder.GetPenColor, PenResultOrder.GetPenColor, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    int r = resultDataBytes[FirstDataIndex + 0];
                    int g = resultDataBytes[FirstDataIndex + 1];
                    int b = resultDataBytes[FirstDataIndex + 2];
                    color = Color.FromArgb(r, g, b);
                }
            }

            return color;
        }

        /// <summary>
        /// Sends only R, G and B as hex pairs, so alpha is dropped. Success is judged against a
        /// fixed reply code written inline rather than a PenResultOrder constant.
        /// </summary>
        public static async Task<bool> SetNibLightColorAsync(HidDevice hidDevice, Color color)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            StringBuilder order = new StringBuilder();
            order.Append(PenOrder.SetPenColor);
            order.Append(color.R.ToString("X2"));
            order.Append(color.G.ToString("X2"));
            order.Append(color.B.ToString("X2"));
            ret = await IsCorrectResultAsync(hidDevice, order.ToString(), "03C301");

            return ret;
        }

        public static async Task<bool> SetTipColorAsync(HidDevice hidDevice, Color color)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return false;
            }

            StringBuilder order = new StringBuilder();
            order.Append(PenOrder.SetTipColor);
            order.Append(color.R.ToString("X2"));
            order.Append(color.G.ToString("X2"));
            order.Append(color.B.ToString("X2"));
            ret = await IsCorrectResultAsync(hidDevice, order.ToString(), PenResultOrder.SetTipColor);

            return ret;
        }

        public static async Task<string> GetPressureCalibrationParameterAsync(HidDevice hidDevice)
        {
            string parameter = string.Empty;
            if (hidDevice == null)
            {
                return parameter;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, PenOrder.GetPressureCalibrationParameter, PenResultOrder.GetPressureCalibrationParameter, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    // Eight hex characters are reply bytes 4 to 7, returned as text.
                    parameter = BytesToString(resultDataBytes).Substring(8, 8);
                }
            }

            return parameter;
        }

        /// <summary>
        /// An empty or null serial number returns false without sending anything.
        /// </summary>
        public static async Task<bool> SetPenSerialNumberAsync(HidDevice hidDevice, string serialNumber)
        {
            bool ret = false;
            if (hidDevice == null || string.IsNullOrEmpty(serialNumber))
            {
                return ret;
            }

            StringBuilder order = new StringBuilder();
            order.Append(PenOrder.WriteSerialNumber);

            byte[] serialNumberBytes = Encoding.UTF8.GetBytes(serialNumber);
            foreach (var by in serialNumberBytes)
            {
                order.Append(Convert.ToString(by, 16));
            }

            ret = await IsCorrectResultAsync(hidDevice, order.ToString(), PenResultOrder.WriteSerialNumber);
            return ret;
        }

        /// <summary>
        /// Decodes 17 bytes from reply byte 4 as UTF-8 without cutting at a NUL, so any padding
        /// bytes stay in the returned string.
        /// </summary>
        public static async Task<string> GetPenSerialNumberAsync(HidDevice hidDevice)
        {
            string serialNumber = string.Empty;
            if (hidDevice == null)
            {
                return serialNumber;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, PenOrder.ReadSerialNumber, PenResultOrder.ReadSerialNumber, resultDataBytes);
            if (ret)
            {
                byte[] serialNumberBytes = new byte[17];
                const byte FirstDataIndex = 4;
                lock (LockObj)
                {
                    Array.Copy(resultDataBytes, FirstDataIndex, serialNumberBytes, 0, serialNumberBytes.Length);
                }

                serialNumber = Encoding.UTF8.GetString(serialNumberBytes);
            }

            return serialNumber;
        }

        /// <summary>
        /// All four notification toggles succeed only when the reply code matches and reply byte 4
        /// is 1, as checked in EnableDataNotificationAsync.
        /// </summary>
        public static async Task<bool> EnablePenpointNotificationAsync(HidDevice hidDevice)
        {
            return await EnableDataNotificationAsync(hidDevice, PenOrder.EnablePenTip, PenResultOrder.EnablePenTip);
        }

        public static async Task<bool> DisablePenpointNotificationAsync(HidDevice hidDevice)
        {
            return await EnableDataNotificationAsync(hidDevice, PenOrder.DisabledPenTip, PenResultOrder.DisabledPenTip);
        }

        public static async Task<bool> EnableButtonNotificationAsync(HidDevice hidDevice)
        {
            return await EnableDataNotificationAsync(hidDevice, PenOrder.EnableButton, PenResultOrder.EnableButton);
        }

        public static async Task<bool> DisableButtonNotificationAsync(HidDevice hidDevice)
        {
            return await EnableDataNotificationAsync(hidDevice, PenOrder.DisabledButton, PenResultOrder.DisabledButton);
        }

        public static async Task<bool> EnableMouseNotificationAsync(HidDevice hidDevice, NotificationStatus enableNotify)
        {
            // The status byte is appended as two hex digits, so this call both enables and
            // disables depending on the value.
            string order = PenOrder.SetMouse + ((byte)enableNotify).ToString("X2");
            return await EnableDataNotificationAsync(hidDevice, order, PenResultOrder.SetMouse);
        }

        public static async Task<string> GetDongleVersionAsync(HidDevice hidDevice)
        {
            const byte FirstDataIndex = 4;

            string dongleVersion = string.Empty;
            if (hidDevice == null)
            {
                return dongleVersion;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            var ret = await IsCorrectResultAsync(hidDevice, HidCommandSendData.ReadDongleVersion, HidCommandReceviedResult.ReadDongleVersion, resultDataBytes);
            if (!ret)
            {
                return dongleVersion;
            }

            lock (LockObj)
            {
                // Same little-endian build layout as GetPenVersionAsync: bytes 6 and 7 combine as
                // low + high * 256.
                int build = resultDataBytes[FirstDataIndex + 2] + resultDataBytes[FirstDataIndex + 3] * 256;
                dongleVersion = resultDataBytes[FirstDataIndex].ToString() + "." +
                    resultDataBytes[FirstDataIndex + 1].ToString() + "." + build.ToString();
            }

            return dongleVersion;
        }

        public static async Task<bool> SetDongleSerialNumberAsync(HidDevice hidDevice, string serialNumber)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            StringBuilder order = new StringBuilder();
            order.Append(HidCommandSendData.WriteDongleSerialNumber);

            // Unlike SetPenSerialNumberAsync, there is no empty check here. A null string makes
            // Encoding.UTF8.GetBytes throw.
            byte[] serialNumberBytes = Encoding.UTF8.GetBytes(serialNumber);
            foreach (var by in serialNumberBytes)
            {
                order.Append(by.ToString("X2"));
            }

            ret = await IsCorrectResultAsync(hidDevice, order.ToString(), HidCommandReceviedResult.WriteDongleSerialNumber);
            return ret;
        }

        public static async Task<string> GetDongleSerialNumberAsync(HidDevice hidDevice)
        {
            string dongleSerialNumber = string.Empty;
            if (hidDevice == null)
            {
                return dongleSerialNumber;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, HidCommandSendData.ReadDongleSerialNumber, HidCommandReceviedResult.ReadDongleSerialNumber, resultDataBytes);
            if (ret)
            {
                byte[] serialNumberBytes = new byte[17];
                const byte FirstDataIndex = 4;
                lock (LockObj)
                {
                    Array.Copy(resultDataBytes, FirstDataIndex, serialNumberBytes, 0, serialNumberBytes.Length);
                }

                dongleSerialNumber = Encoding.UTF8.GetString(serialNumberBytes);
            }

            return dongleSerialNumber;
        }

        public static async Task<bool> SetWhitelistAsync(HidDevice hidDevice, string address)
        {
            bool ret = false;
            if (hidDevice == null || string.IsNullOrEmpty(address))
            {
                return ret;
            }

            // The address is appended as given, so it must already be an even number of hex
            // digits. A non-hex pair makes byte.Parse throw a FormatException inside
            // SendVenderCommandAsync.
            string order = HidCommandSendData.WriteWhitelist;
            order += address;

            ret = await IsCorrectResultAsync(hidDevice, order, HidCommandReceviedResult.WriteWhitelist);
            return ret;
        }

        public static async Task<string> GetWhitelistAsync(HidDevice hidDevice)
        {
            string whitelist = string.Empty;
            if (hidDevice == null)
            {
                return whitelist;
            }

            // Two reply codes are accepted. The expected ReadWhitelist code yields one byte (2 hex
            // characters). The inline fixed code yields eight bytes (16 hex characters). Any other
            // code leaves the result empty.
            string sendResult = BytesToString(await SendVenderCommandAsync(hidDevice, HidCommandSendData.ReadWhitelist));
            if (!string.IsNullOrEmpty(sendResult))
            {
                string result = sendResult.Substring(2, 6);
                if (result.CompareTo(HidCommandReceviedResult.ReadWhitelist) == 0)
                {
                    whitelist = sendResult.Substring(8, 2);
                }
                else if (result.CompareTo("0B8701") == 0)
                {
                    whitelist = sendResult.Substring(8, 16);
                }
            }

            return whitelist;
        }

        public static async Task<bool> ClearWhitelistAsync(HidDevice hidDevice)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            ret = await IsCorrectResultAsync(hidDevice, HidCommandSendData.ClearWhiteList, HidCommandReceviedResult.ClearWhiteList);
            return ret;
        }

        /// <summary>
        /// Size of every outgoing command buffer and of every reply buffer that callers allocate.
        /// IsCorrectResultAsync copies the full reply, so both sizes must match.
        /// </summary>
        static readonly int OrderLenght = WelnovoPenInformation.SendCommandLength;
        /// <summary>
        /// Shared lock that getters take while reading their own reply buffer.
        /// </summary>
        static readonly object LockObj = new object();

        #region Internal method

        /// <summary>
        /// Byte 0 is always 3. Hex pair k of the command goes to byte k + 1, so "0481" fills bytes
        /// 1 and 2 with 0x04 and 0x81. A trailing odd character is ignored. More than OrderLenght -
        /// 1 pairs overflows the buffer and throws.
        /// </summary>
        private static Task<byte[]> SendVenderCommandAsync(HidDevice hidDevice, string command)
        {
            if (hidDevice == null)
            {
                return Task.FromResult<byte[]>(null);
            }

            byte[] commandBytes = new byte[OrderLenght];
            commandBytes[0] = 3;
            for (int i = 2; i <= command.Length; i += 2)
            {
                commandBytes[i / 2] = byte.Parse(command.Substring(i - 2, 2), NumberStyles.HexNumber);
            }

            // Runs the blocking device call on the thread pool with up to 5 outer attempts, each
            // passing the library's own retry count and delay. The same buffer handed to
            // SendVendorCommand is returned as the reply. Null means every attempt failed.
            return Task.Run(() =>
            {
                for (int i = 0; i < 5; i++)
                {
                    bool ret = hidDevice.SendVendorCommand(commandBytes,
                        WelnovoPenInformation.SendCommandRetryCount, WelnovoPenInformation.SendCommandDelay);
                    if (ret)
                    {
                        return commandBytes;
                    }
                }

                return null;
            });
        }

        /// <summary>
        /// Two uppercase hex digits per byte, so byte k occupies characters 2k and 2k+1. A null or
        /// empty array gives an empty string, which callers treat as no reply.
        /// </summary>
        private static string BytesToString(byte[] data)
        {
            if ((data == null) || (data.Length == 0))
            {
                return string.Empty;
            }

            string retStr = string.Empty;
            for (int i = 0; i < data.Length; i++)
            {
                retStr += data[i].ToString("X2");
            }

            return retStr;
        }

        /// <summary>
        /// Returns 14 bytes of the key value reply, starting at byte 4, as 28 hex characters.
        /// </summary>
        private static async Task<string> ReadButtonCustomDataAsync(HidDevice hidDevice)
        {
            string data = string.Empty;
            if (hidDevice == null)
            {
                return data;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, PenOrder.GetKeyValue, PenResultOrder.GetKeyValue, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    data = BytesToString(resultDataBytes).Substring(8, 28);
                }
            }

            return data;
        }

        /// <summary>
        /// Byte version of ReadButtonCustomDataAsync. It copies ButtomCustomDataTotalLength bytes
        /// from reply byte 4, or leaves zeros on failure.
        /// </summary>
        private static async Task<byte[]> GetButtonCustomDataAsync(HidDevice hidDevice)
        {
            const byte FirstDataIndex = 4;

            byte[] buttonDatas = new byte[WelnovoPenInformation.ButtomCustomDataTotalLength];
            if (hidDevice == null)
            {
                return buttonDatas;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            bool ret = await IsCorrectResultAsync(hidDevice, PenOrder.GetKeyValue, PenResultOrder.GetKeyValue, resultDataBytes);
            if (ret)
            {
                lock (LockObj)
                {
                    Array.Copy(resultDataBytes, FirstDataIndex, buttonDatas, 0, buttonDatas.Length);
                }
            }

            return buttonDatas;
        }

        private static async Task<bool> WriteButtonCustomDataAsync(HidDevice hidDevice, byte[] buttonCustomData)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            // The caller's bytes, including the prefix and sum built by WriteNewCustomDataAsync,
            // are appended as hex pairs after the key value command code.
            string order = PenOrder.SetKeyValue;
            for (int i = 0; i < buttonCustomData.Length; i++)
            {
                order += buttonCustomData[i].ToString("X2");
            }

            ret = await IsCorrectResultAsync(hidDevice, order, PenResultOrder.SetKeyValue);
            return ret;
        }

        /// <summary>
        /// The motion data lives in custom sector index 1, sent on the wire as sector 2. Its get
        /// and write helpers below use the same sector.
        /// </summary>
        private static async Task<string> ReadMotionCustomDataAsync(HidDevice hidDevice)
        {
            return await ReadCustomDataAsync(hidDevice, 1);
        }

        private static async Task<byte[]> GetMotionCustomDataAsync(HidDevice hidDevice)
        {
            return await GetCustomDataAsync(hidDevice, 1);
        }

        private static async Task<bool> WriteMotionCustomDataAsync(HidDevice hidDevice, byte[] motionCustomData)
        {
            return await WriteCustomDataAsync(hidDevice, 1, motionCustomData);
        }

        /// <summary>
        /// Sends one command and compares reply bytes 1 to 3 with the expected code. Hex characters
        /// 2 to 7 are those three bytes, e.g. a reply starting 03 04 81 01 gives "048101". It
        /// returns false when there is no reply. A matching reply is copied into resultDataBytes
        /// when the caller gives one, so callers only index it after a true result.
        /// </summary>
        private static async Task<bool> IsCorrectResultAsync(HidDevice hidDevice, string order, string result, byte[] resultDataBytes = null)
        {
            byte[] reply = await SendVenderCommandAsync(hidDevice, order);
            string sendResult = BytesToString(reply);
            if (string.IsNullOrEmpty(sendResult))
            {
                return false;
            }

            string backResult = sendResult.Substring(2, 6);
            if (backResult != result)
            {
                return false;
            }

            if (resultDataBytes != null)
            {
                // resultDataBytes must be at least as long as the reply. Every caller allocates
                // OrderLenght bytes, the size SendVenderCommandAsync uses for its buffer.
                Array.Copy(reply, resultDataBytes, reply.Length);
            }
            return true;
        }

        /// <summary>
        /// Requires both the matching reply code and a 1 in reply byte 4. Any other byte value
        /// turns a matched reply into false.
        /// </summary>
        private static async Task<bool> EnableDataNotificationAsync(HidDevice hidDevice, string order, string result)
        {
            bool ret = false;
            if (hidDevice == null)
            {
                return ret;
            }

            byte[] resultDataBytes = new byte[OrderLenght];
            ret = await IsCorrectResultAsync(hidDevice, order, result, resultDataBytes);
            if (ret)
            {
                ret = false;
                lock (LockObj)
                {
                    if (resultDataBytes[4] == 1)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        #endregion Internal method
    }
}
