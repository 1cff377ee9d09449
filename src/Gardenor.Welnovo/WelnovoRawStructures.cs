using System;
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// Tip and five buttons are separate bits and can be set together in one flag byte.
    /// </summary>
    public enum RawPenFlags : byte
    {
        StylusFlag_None     = 0x00,
        StylusFlag_TipPressed = 0x01,
        StylusFlag_Button0  = 0x02,
        StylusFlag_Button1  = 0x04,
        StylusFlag_Button2  = 0x08,
        StylusFlag_Button3  = 0x10,
        StylusFlag_Button4  = 0x20,
        /// <summary>
        /// The pen facade's names; the button bits equal ButtonFlags, which the facade assigns these
        /// flags to.
        /// </summary>
        PenFlag_None        = StylusFlag_None,
        PenFlag_Tip         = StylusFlag_TipPressed,
    }

    /// <summary>
    /// Tip Data Information.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawTipData
    {
        /// <summary>
        /// Pack = 1 leaves no padding, so this struct is 1+2+3+1+2+2 = 11 bytes and must match the
        /// wire layout field by field.
        /// </summary>
        public RawPenFlags RawPenFlags;
        public ushort Pressure;       /// < Tip Pressure. 
        public byte R;  /// < R color of the red color.
        public byte G;
        public byte B;
        public RawPenTypes RawPenTypes;    /// < 0x01:Infrared pen;  0x02:Capacitive pen;
        /// <summary>
        /// Signed, so tilt runs from -128 to 127.
        /// </summary>
        public sbyte TiltX;      /// < PenTip X-axis tilt
        public sbyte TiltY;      /// < PenTip Y-axis tilt
        public ushort Timestamp;
    };

    /// <summary>
    /// Button Data Information.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawButtonData
    {
        /// <summary>
        /// With Pack = 1 this is 3 bytes: one flag byte and a 2-byte timestamp.
        /// </summary>
        public RawPenFlags RawPenFlags;
        public ushort Timestamp;
    };

    /// <summary>
    /// Motion With Extension Data Infomation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawMotionExtensionData
    {
        /// <summary>
        /// Packed size is 1+2+2+12+1+2 = 20 bytes; field order must not change.
        /// </summary>
        public RawPenFlags RawPenFlags;
        public short X;     /// < X-axis coordinat pixel.
        public short Y;     /// < Y-axis coordinat pixel.
        public Int32 Extension0;
        public Int32 Extension1;
        public Int32 Extension2;
        public byte TipVector;
        public ushort Timestamp;
    };
}
