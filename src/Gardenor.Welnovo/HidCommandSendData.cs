namespace Gardenor.Welnovo
{
    /// <summary>
    /// For sending command data
    /// </summary>
    class HidCommandSendData
    {
        /// <summary>
        /// Get the current pen connection status, 2 bytes for subsequent payload, payload 0x81.
        /// </summary>
        public const string ConnectStatus = "038100";

        /// <summary>
        /// Get the pen type, 2 bytes for subsequent payload, payload 0x82.
        /// </summary>
        public const string GetPenType = "038200";

        /// <summary>
        /// Get pen battery value, 2 bytes for subsequent payload, payload 0x85.
        /// </summary>
        public const string GetBattery = "038500";

        /// <summary>
        /// Get the pen UserID, 0 bytes for subsequent payload, payload 0x86.
        /// </summary>
        public const string ReadUserID = "038600";
        
        /// <summary>
        /// For write UserID, 12 bytes for subsequent payload, payload 0xC6, UserID as subsequent payload.
        /// </summary>
        public const string WriteUSerID = "0DC600";

        /// <summary>
        /// Enable HID Mouse Mode, 2 bytes for subsequent payload, payload 0xA1.
        /// </summary>
        public const string EnableHIDMouse = "04A100";

        /// <summary>
        /// Enable HID Keyboard Mode, 2 bytes for subsequent payload, payload 0xA2.
        /// </summary>
        public const string EnableHIDKeyboard = "04A200";

        /// <summary>
        /// Enable HID pen Mode, 2 bytes for subsequent payload, payload 0xA3.
        /// </summary>
        public const string EnbaleHIDNib = "04A300";

        /// <summary>
        /// Get tip pressure, 1 bytes for subsequent payload, payload 0x07.
        /// </summary>
        public const string GetPressure = "030700";

        /// <summary>
        /// Write whitelist value, 6 bytes for subsequent payload, payload 0xC7.
        /// </summary>
        public const string WriteWhitelist = "0AC700";

        /// <summary>
        /// Read whitelist value, 0 bytes for subsequent payload, payload 0x87.
        /// </summary>
        public const string ReadWhitelist = "038700";

        /// <summary>
        /// Clear the whitelist, 1 bytes for subsequent payload, payload 0xA4.
        /// </summary>
        public const string ClearWhiteList = "03A400";

        /// <summary>
        /// Read dongle version, 0 bytes for subsequent payload, payload 0x80.
        /// </summary>
        public const string ReadDongleVersion = "038000";

        /// <summary>
        /// Write dongle serial number, 12 bytes for subsequent payload, payload 0xC8.
        /// </summary>
        public const string WriteDongleSerialNumber = "14C800";

        /// <summary>
        /// Read dongle serial number, 0 bytes for subsequent payload, payload 0x88.
        /// </summary>
        public const string ReadDongleSerialNumber = "038800";
    }

    /// <summary>
    /// For receving command data
    /// </summary>
    class HidCommandReceviedResult
    {
        /// <summary>
        /// Get the current pen connection status, 4 bytes payload, payload 0x81，0x00
        /// </summary>
        public const string ConnectStatus = "048101";
        /// <summary>
        /// Get the pen type, 4 bytes payload, payload 0x82，[0x00-0x06], 0x00—0601 Whiteboard Pen, 0x01—M600 Blackboard Pen,
        /// 0x02—External pen，0x03—261A productivity pen,0x04—0718 NS productivity pen, 0x05—0718 Whiteboard pen，0x06—802A office pen.
        /// </summary>
        public const string GetPenType = "048201";
        /// <summary>
        /// Get pen battery value,use 0x03-0xFF, 4 bytes payload, payload 0x85，0x00-0x64.
        /// </summary>
        public const string Battery = "048501";
        /// <summary>
        /// Get the pen UserID, use 0x7f-0x8d, 16 bytes payload, payload 0x86，[0x00-0x14]
        /// </summary>
        public const string ReadUserID = "0D8601";
        /// <summary>
        /// Write UserID, use 0xbf-0xcd, 4 bytes payload, payload 0xc6，0x00.
        /// </summary>
        public const string WriteUserID = "03C601";
        /// <summary>
        /// Enable HID Mouse Mode, 4 bytes payload, in 0xc1, 0x00.
        /// </summary>
        public const string EnableHIDMouse = "03A101";
        /// <summary>
        /// Enable HID Keyboard Mode, 4 bytes payload, in 0xc1, 0x00.
        /// </summary>
        public const string EnableHIDKeyboard = "03A201";
        /// <summary>
        /// Enable HID Pen Mode, 4 bytes payload, in 0xc1, 0x00.
        /// </summary>
        public const string EnbaleHIDNib = "03A301";
        /// <summary>
        /// Get Pressure, use 0x87-0xFF, 7 bytes payload, load 0x07, 0x00-0x01, 0x0000-0x1000.
        /// </summary>
        public const string GetPressure = "070701";
        /// <summary>
        /// Write whitelist value, 4 bytes payload, payload 0xC7，0x00.
        /// </summary>
        public const string WriteWhitelist = "03C701";
        /// <summary>
        /// Read whitelist value, 8 bytes payload, payload 0x87，[0x00-0x05].
        /// </summary>
        public const string ReadWhitelist = "048701";
        /// <summary>
        /// Clear the whitelist, 4 byte payload, payload 0xA4，0x00.
        /// </summary>
        public const string ClearWhiteList = "03A401";
        /// <summary>
        /// Read dongle version, 7 bytes payload, payload 0x80, [0x00-0x05]
        /// </summary>
        public const string ReadDongleVersion = "078001";
        /// <summary>
        /// Write dongle serial number, 4 bytes payload, payload 0xC8, 0x00.
        /// </summary>
        public const string WriteDongleSerialNumber = "03C801";
        /// <summary>
        /// Read dongle serial number, 20 bytes payload, payload 0x88, [0x00-0x0E].
        /// </summary>
        public const string ReadDongleSerialNumber = "148801";
    }
}
