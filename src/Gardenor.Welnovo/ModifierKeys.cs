/*
 * KeyBits and KeyByte both sit at offset 0, so they are one byte under two names.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Explicit, Size = 1, Pack = 1)]
    public struct ModifierKeys
    {
        [FieldOffset(0)]
        public byte KeyBits;
        [FieldOffset(0)]
        public byte KeyByte;
    }
}
