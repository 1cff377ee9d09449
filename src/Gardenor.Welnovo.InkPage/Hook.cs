/*
 * Declares internal enums and a struct for Windows pointer input: device type, pointer state, pen
 * buttons, which pen fields hold data, and an integer point. No logic lives here; callers test the
 * flag values with bitwise AND.
 */
using System;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// These are sequential codes, not bits: Pen (3) equals Pointer|Touch, so compare with
    /// equality, not masks.
    /// </summary>
    internal enum PointerInputType : int
    {
        Pointer = 0x00000001,
        Touch = 0x00000002,
        Pen = 0x00000003,
        Mouse = 0x00000004
    }

    /// <summary>
    /// Each member is one bit, so several states can combine, e.g. INCONTACT|DOWN gives 0x00010004.
    /// </summary>
    internal enum PointerFlags : int
    {
        NONE = 0x00000000,
        NEW = 0x00000001,
        INRANGE = 0x00000002,
        INCONTACT = 0x00000004,
        FIRSTBUTTON = 0x00000010,
        SECONDBUTTON = 0x00000020,
        THIRDBUTTON = 0x00000040,
        OTHERBUTTON = 0x00000080,
        PRIMARY = 0x00002000,
        CONFIDENCE = 0x00004000,
        CANCELLED = 0x00008000,
        DOWN = 0x00010000,
        UPDATE = 0x00020000,
        UP = 0x00040000,
        WHEEL = 0x00080000,
        HWHEEL = 0x00100000,
        //其他状态参考https://msdn.microsoft.com/zh-cn/library/windows/desktop/hh454904%28v=vs.85%29.aspx?f=255&MSPPError=-2147217396
    }

    internal enum PenFlags : int
    {
        NONE = 0x00000000,
        BARREL = 0x00000001,
        INVERTED = 0x00000002,
        ERASER = 0x00000004
    }

    internal enum PenMask : int
    {
        NONE = 0x00000000,
        PRESSURE = 0x00000001,
        ROTATION = 0x00000002,
        TILT_X = 0x00000004,
        TILT_Y = 0x00000008,
    }

    /// <summary>
    /// Field order x then y fixes the sequential layout used for marshalling.
    /// </summary>
    internal struct POINT
    {
        public Int32 x;
        public Int32 y;
    }
}
