using System;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Win32 POINTER_INFO, the header of PointerPenInfo. Field order and types follow the native
    /// struct; sourceDevice and hwndTarget are pointer sized, so the size is 96 bytes in a 64-bit
    /// process.
    /// </summary>
    internal struct PointerInfo
    {
        public PointerInputType pointerType;
        public uint pointerId;
        public uint frameId;
        public PointerFlags pointerFlags;
        public IntPtr sourceDevice;
        public IntPtr hwndTarget;
        public POINT ptPixelLocation;
        public POINT ptHimetricLocation;
        public POINT ptPixelLocationRaw;
        public POINT ptHimetricLocationRaw;
        public uint dwTime;
        public uint historyCount;
        public int InputData;
        public uint dwKeyStates;
        public ulong PerformanceCount;
        public int ButtonChangeType;
    }

    /// <summary>
    /// Win32 POINTER_PEN_INFO, filled by GetPointerPenInfo: the pointer header, then the pen
    /// readings; penMask tells which readings are valid.
    /// </summary>
    internal struct PointerPenInfo
    {
        public PointerInfo pointerInfo;
        public uint penFlags;
        public PenMask penMask;
        public uint pressure;
        public uint rotation;
        public int tiltX;
        public int tiltY;
    }
}
