/*
 * Two packed StylusSize values and a 16-bit delay take 4+4+2 = 10 bytes.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StylusDetermineSettings
    {
        public StylusSize Size;
        public StylusSize Range;
        public ushort DelayTime;
    }
}
