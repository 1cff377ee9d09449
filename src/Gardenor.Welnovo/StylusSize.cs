/*
 * Packs a 16-bit width and a 16-bit height into four bytes.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Sequential,Pack =1)]
    public struct StylusSize
    {
        public ushort Width;
        public ushort Height;
    }
}
