/*
 * Splits a 32-bit value into two 16-bit halves by laying its fields over the same four bytes. On
 * little-endian hardware Low is the low word, so 0x00050003 gives Low 3 and High 5.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo.InkPage
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct HiLoWord
    {
        [FieldOffset(0)]
        public uint Number;

        [FieldOffset(0)]
        public ushort Low;

        [FieldOffset(2)]
        public ushort High;

        public HiLoWord(uint number)
        {
            // Zeroes all the overlaid fields first, since a struct constructor must assign every
            // field.
            this = new HiLoWord();
            Number = number;
        }

        public static implicit operator uint(HiLoWord val)
        {
            return val.Number;
        }

        public static implicit operator HiLoWord(uint val)
        {
            return new HiLoWord(val);
        }
    }
}
