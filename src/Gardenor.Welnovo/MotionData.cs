/*
 * Packs button flags, signed X and Y, a double tip value and a 16-bit timestamp without padding.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MotionData
    {
        public ButtonFlags ButtonFlags;
        public short X;
        public short Y;
        public double TipCos;
        public ushort Timestamp;
    }
}
