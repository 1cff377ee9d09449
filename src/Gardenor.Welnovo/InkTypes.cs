/*
 * A byte-sized enum whose only member, Default, has the value zero.
 */
namespace Gardenor.Welnovo
{
    public enum InkTypes : byte
    {
        Default,
    }
}
