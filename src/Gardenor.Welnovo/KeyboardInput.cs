/*
 * One modifier byte followed by one key byte makes two bytes, the same as Input's size.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KeyboardInput
    {
        public ModifierKeys ModifierKeys;
        public byte KEY;
    }
}
