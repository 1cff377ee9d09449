using System.Runtime.InteropServices;

namespace Gardenor.WpsPlugin.BribeRia
{
    /// <summary>
    /// Number overlays Low and High: Low is bits 0-15 and High bits 16-31.
    /// </summary>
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
            this = new HiLoWord();
            Number = number;
        }

        public static implicit operator HiLoWord(uint val)
        {
            return new HiLoWord(val);
        }
    }
}
