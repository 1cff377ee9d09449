/*
 * Three packed bytes hold one red, green and blue colour.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct InkColor
    {
        public byte R;
        public byte G;
        public byte B;
    }
}
