/*
 * Names one byte for each left and right Ctrl, Shift, Alt and Win modifier at its own explicit
 * offset. The left-hand keys sit at offsets 0 to 3 and the right-hand keys at offsets 4 to 7.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Explicit, Size = 1,Pack =1)]
    public struct ModifierKeyBits
    {
        [FieldOffset(0)]
        public byte LeftCtrl;
        [FieldOffset(1)]
        public byte LeftShift;
        [FieldOffset(2)]
        public byte LeftAlt;
        [FieldOffset(3)]
        public byte LeftWin;
        [FieldOffset(4)]
        public byte RightCtrl;
        [FieldOffset(5)]
        public byte RightShift;
        [FieldOffset(6)]
        public byte RightAlt;
        [FieldOffset(7)]
        public byte RightWin;
    }
}
