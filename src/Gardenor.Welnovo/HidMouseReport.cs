/*
 * Packs four one-byte mouse fields, in declared order and without padding, into a four-byte
 * report.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HidMouseReport
    {
        public byte Buttons;
        public byte X;
        public byte Y;
        public byte Wheel;
    }
}
