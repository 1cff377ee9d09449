/*
 * Pen type byte; only Default, value zero, is defined.
 */
namespace Gardenor.Welnovo
{
    public enum RawPenTypes : byte
    {
        Default     = 0x00
    }
}
