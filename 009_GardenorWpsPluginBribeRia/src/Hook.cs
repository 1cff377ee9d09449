using System;
using System.Runtime.InteropServices;

namespace Gardenor.WpsPlugin.BribeRia
{
    /// <summary>
    /// POINTER_INPUT_TYPE: plain values, compared with equality.
    /// </summary>
    internal enum PointerInputType : int
    {
        POINTER = 0x00000001,
        TOUCH = 0x00000002,
        PEN = 0x00000003,
        MOUSE = 0x00000004
    }

    /// <summary>
    /// PEN_FLAGS: bit flags of POINTER_PEN_INFO.penFlags.
    /// </summary>
    internal enum PenFlag : uint
    {
        NONE = 0x00000000,
        BARREL = 0x00000001,
        INVERTED = 0x00000002,
        ERASER = 0x00000004
    }

    internal struct POINT
    {
        public Int32 x;
        public Int32 y;
    }

    /// <summary>
    /// POINTER_INFO, field for field; the sequential layout gives the native alignment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PointerInfo
    {
        public PointerInputType pointerType;
        public uint pointerId;
        public uint frameId;
        public uint pointerFlags;
        public IntPtr sourceDevice;
        public IntPtr hwndTarget;
        public POINT ptPixelLocation;
        public POINT ptHimetricLocation;
        public POINT ptPixelLocationRaw;
        public POINT ptHimetricLocationRaw;
        public uint dwTime;
        public uint historyCount;
        public int inputData;
        public uint dwKeyStates;
        public ulong PerformanceCount;
        public int ButtonChangeType;
    }

    /// <summary>
    /// POINTER_PEN_INFO: the POINTER_INFO header, then the pen's own fields; pressure runs 0 to
    /// 1024.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PointerPenInfo
    {
        public PointerInfo pointerInfo;
        public uint penFlags;
        public uint penMask;
        public uint pressure;
        public uint rotation;
        public int tiltX;
        public int tiltY;
    }
}
