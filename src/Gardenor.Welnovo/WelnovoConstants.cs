/*
 * Fixed values for talking to the pen: custom-data lengths, the company ID, command retry
 * settings, and two tables of hex-digit command strings. PenOrder holds requests and
 * PenResultOrder holds replies. Constants that share a name pair a request with its reply. Most
 * pairs also share the second byte pair, followed by 00 in the request and 01 in the reply, as in
 * GetVersion 030500 and 070501.
 */
namespace Gardenor.Welnovo
{
    /// <summary>
    /// Hard-coded all constants for the pen.
    /// </summary>
    public static class WelnovoPenInformation
    {
        /// <summary>
        /// Button customDatas are 14 bytes long:
        /// - 9761 (0x2621) Company ID
        /// </summary>
        public const int ButtonCustomDataLength = 12;
        /// <summary>
        /// 12 + 2 = 14, the total the summary above gives for button custom data; note the Buttom
        /// spelling when searching.
        /// </summary>
        public const int ButtomCustomDataTotalLength = ButtonCustomDataLength + 2;

        public const byte ButtonCustomDataPrefix = 58;
        /// <summary>
        /// Motion customData are 16 bytes long.
        /// </summary>
        public const int MotionCustomDataLength = 16;
        /// <summary>
        /// User custom data:
        /// - user id    (10 bytes)
        /// </summary>
        public const int UserCustomDataTotalLength = 30;

        /// <summary>
        /// These values are static readonly, not const, so they are read at run time rather than
        /// copied into callers at compile time. They also can't be used where C# needs a constant,
        /// such as a case label or an attribute argument.
        /// </summary>
        public static readonly ushort CompanyId = 0x2621;
        public static readonly int UserIDLength = 10;

        /// <summary>
        /// Two sectors of 16 bytes give 16 × 2 = 32 bytes of custom data.
        /// </summary>
        public static readonly int CustomDataSectorLength = 16;
        public static readonly int CustomDataSectorCount = 2;
        public static readonly int SendCommandLength = 26;

        public static readonly int SendCommandRetryCount = 30;
        public static readonly int SendCommandDelay = 50;
    }

    /// <summary>
    /// Request strings, each an even number of hex digits; the class is not static but holds only
    /// constants.
    /// </summary>
    public class PenOrder // sdk order
    {
        public const string PowerOff = "030C00";
        public const string SetMouse = "041800";

        public const string GetSensor = "0514000101";  // L-560-R1

        public const string GetPenType = "033400";
        public const string GetVersion = "030500";
        public const string SetWorkMode = "040200";
        public const string GetKeyValue = "033500";
        public const string SetKeyValue = "113600"; // L-560-R1
        public const string GetPenColor = "038300";
        public const string SetPenColor = "06C300";
        public const string SetTipColor = "060A00";
        public const string EnablePenTip = "030E00";
        public const string EnableButton = "031000";
        public const string DisabledPenTip = "030F00";
        public const string DisabledButton = "031100";
        public const string ReadCustomData = "04F200";

        public const string WriteCustomData = "14F100"; // L-560-R1
        public const string ReadSerialNumber = "030400";
        public const string WriteSerialNumber = "140300";  // L-560-R1
        public const string CalibrationSensor = "032100";
        public const string GetChargeInStatus = "031500";
        public const string GetMouseMoveCoefficient = "033900";
        public const string SetMouseMoveCoefficient = "043800";   // L-560-R1
        public const string GetCalibrateSensorStatus = "032400";
        public const string GetSensorCalibrationParameter = "032200";  // L-560-R1
        public const string GetBatteryCalibrationParameter = "031700";
        public const string GetPressureCalibrationParameter = "030800";
        public const string ReadTipSingel = ""; // L-560-R1 Get Pen Tip Intelligent writing direction

        /// <summary>
        /// One byte pair longer than SetMouse and with code 19 instead of 18, so its reply, 031901,
        /// differs from SetMouse's 031801.
        /// </summary>
        public const string SetMouseExtension = "04190001";
    }

    /// <summary>
    /// Reply strings from the device, matched by name with PenOrder's requests.
    /// </summary>
    public class PenResultOrder //machine result
    {
        public const string SetMouse = "031801";
        public const string GetSensor = "0414016A";
        public const string GetPenType = "043401";
        public const string GetVersion = "070501";
        public const string SetWorkMode = "030201";
        public const string GetKeyValue = "113501";
        public const string SetKeyValue = "033601";  // L-560-R1
        public const string GetPenColor = "068301";
        public const string SetPenColor = "038701";
        public const string SetTipColor = "030A01";
        public const string EnablePenTip = "030E01";
        public const string EnableButton = "031001";
        public const string DisabledPenTip = "030F01";
        public const string DisabledButton = "031101";
        public const string ReadCustomData = "13F201";

        public const string WriteCustomData = "03F101"; //L-560-R1
        public const string ReadSerialNumber = "140401";
        public const string WriteSerialNumber = "030301"; //L-560-R1
        public const string CalibrationSensor = "032101";
        public const string GetChargeInStatus = "041501";
        public const string GetMouseMoveCoefficient = "043901";
        public const string SetMouseMoveCoefficient = "033801";
        public const string GetCalibrateSensorStatus = "042401";  // L-560-R1

        public const string GetSensorCalibrationParameter = "0F2201";
        public const string GetBatteryCalibrationParameter = "071701";
        public const string GetPressureCalibrationParameter = "070801";
        public const string ReadTipSingel = "";//L-560-R1 Get Pen Tip Intelligent writing direction

        public const string SetMouseExtension = "031901";
    }
}
