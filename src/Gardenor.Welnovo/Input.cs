/*
 * Overlays a two-byte keyboard input and a 16-bit consumer code at offset 0, so both share one
 * storage.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Explicit, Size = 2, Pack = 1)]
    public struct Input
    {
        [FieldOffset(0)]
        public KeyboardInput KeyboardInput;
        [FieldOffset(0)]
        public ushort ConsumerInput;
    }
}
