using System;

namespace Gardenor.Welnovo.Data
{
    /// <summary>
    /// Service identifiers used to locate the pen's GATT services.
    /// </summary>
    internal sealed class BleServiceUUID
    {
        /// <summary>
        /// The battery information
        /// </summary>
        public static readonly Guid BatteryService = new Guid("0000180f-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// The welnovo pen data services
        /// </summary>
        public static readonly Guid GaldetixService = new Guid("fd5abb10-3935-11e3-82a6-0002a5d5c51b");
    }

    /// <summary>
    /// The examples in these comments show decoded values, not the raw byte layout.
    /// </summary>
    internal sealed class BleCharacteristicUUID
    {
        /// <summary>
        /// Standard 16-bit Battery Level characteristic 0x2A19, expanded with the SIG base UUID.
        /// </summary>
        public static readonly Guid BatteryLevelCharacteristic = new Guid("00002a19-0000-1000-8000-00805f9b34fb");// { Level: 85 }

        /// <summary>
        /// Pen Button:  {Touch=False, ButtonAScrin=False, ButtonAPrsd=False, ButtonBPrsd=False, TapPrsd=False, TimeStamp=27443} 
        /// </summary>
        public static readonly Guid ButtonCharacteristic = new Guid("fd5abb11-3935-11e3-82a6-0002a5d5c51b");

        /// <summary>
        /// AirMouse: {X: -0.0113129242788086 Y: -0.0239738252758029 Z: -0.0246187071693954}
        /// </summary>
        public static readonly Guid AirMouseCharacteristic = new Guid("fd5abb12-3935-11e3-82a6-0002a5d5c51b");

        /// <summary>
        /// PenStatus, { PenTip=True TiltX=-1.02097451686859 TiltY=64.1393966674805 PenPres=24 DeviceId=0200100142 FwVersion=1165 TimeStamp=114245 XAcc=0 YAcc=1 ZAcc=0 GyX=2.868925 GyY=0.2342 GyZ=-0.023013 MX=8.281326 MY=7.513556 MZ=44.322793 Lux=7637 MPU=7 LPS22=0 PF=4077} 
        /// </summary>
        public static readonly Guid StylusDataCharacteristic = new Guid("fd5abb13-3935-11e3-82a6-0002a5d5c51b");

        /// <summary>
        /// Sits between the stylus data and color characteristics, at the next step of the vendor
        /// sequence.
        /// </summary>
        public static readonly Guid UserCustomDataCharacteristic = new Guid("fd5abb14-3935-11e3-82a6-0002a5d5c51b");

        /// <summary>
        /// Pen Color:  { R: 0 G: 0 B: 0} 
        /// </summary>
        public static readonly Guid ColorCharacteristic = new Guid("fd5abb15-3935-11e3-82a6-0002a5d5c51b");

        /// <summary>
        /// Stylus Type: {Normal} 
        /// </summary>
        public static readonly Guid StylusTypeCharacteristic = new Guid("fd5abb16-3935-11e3-82a6-0002a5d5c51b");

        /// <summary>
        /// Active, Deactive
        /// </summary>
        public static readonly Guid ConfigCharacteristic = new Guid("fd5abb17-3935-11e3-82a6-0002a5d5c51b");

        /// <summary>
        /// Version: { MajorVersion: 1, MinorVersion: 0}
        /// </summary>
        public static readonly Guid VersionCharacteristic = new Guid("fd5abb18-3935-11e3-82a6-0002a5d5c51b");

        /// <summary>
        /// The last identifier in the sequence, fd5abb19.
        /// </summary>
        public static readonly Guid AirMouseExtensionCharacteristic = new Guid("fd5abb19-3935-11e3-82a6-0002a5d5c51b");
    }
}
