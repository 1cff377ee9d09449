/*
 * Lays out a pen report field by field with no padding, so its size is 1+2+2+2+1+1+2+1+1+1 = 14
 * bytes.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HidPenReport
    {
        public byte Status;
        public ushort x;
        public ushort y;
        public ushort Pressure;
        public byte xTilt;
        public byte yTilt;
        public ushort ScanTime;
        /// <summary>
        /// The trailing R, G and B bytes have the same order as InkColor.
        /// </summary>
        public byte R;
        public byte G;
        public byte B;
    }
}
