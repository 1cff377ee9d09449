/*
 * Packs tip state without padding: flags, 16-bit pressure, a three-byte InkColor, a one-byte ink
 * type, signed tilts and a 16-bit timestamp.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TipData
    {
        public ButtonFlags ButtonFlags;
        public ushort Pressure;
        public InkColor InkColor;
        public InkTypes InkTypes;
        public sbyte TiltX;
        public sbyte TiltY;
        public ushort Timestamp;
    }
}
