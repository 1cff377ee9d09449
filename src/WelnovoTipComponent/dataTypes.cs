/*
 * Declares the pen flag, pen type and button-press enums, the packed tip report layout, and the
 * delegates for eraser clicks and device arrival.
 */
using System.Runtime.InteropServices;

namespace WelnovoTipComponent
{

    public enum PenFlags : byte
    {
        None = 0,
        Tip = 1,
        Eraser = 2,
        /// <summary>
        /// Equal to Tip and Eraser combined bitwise, 1 | 2.
        /// </summary>
        PressureAndEraser = 3
    }

    // 笔的类型
    public enum PenTypes : byte
    {
        Default = 0,
    }

    /// <summary>
    /// Pack = 1 leaves no padding, so the struct takes 11 bytes with its fields in declared order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RawTipData
    {
        public PenFlags RawPenFlags;
        public ushort Pressure;
        public byte R;
        public byte G;
        public byte B;
        public PenTypes RawPenTypes;
        public sbyte TiltX;
        public sbyte TiltY;
        public ushort Timestamp;
    }


    public enum ButtonPressType : byte
    {
        None = 0,
        Click = 1,
        DoubleClick = 2,
        LongPressDown = 3,
        LongPressUp = 4
    }

    /// <summary>
    /// The first argument is always passed null by WelnovoHidDevice.
    /// </summary>
    public delegate void EraseButtonClickHandler(WelnovoHidDevice welnovoHid, System.EventArgs e);
    public delegate void WelnovoHidDeviceArrivalHandler(WelnovoHidDevice welnovoHid);
}
