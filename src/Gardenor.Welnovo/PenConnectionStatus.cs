/*
 * A byte-sized enum whose members take the implicit values 0 to 3 in order.
 */
namespace Gardenor.Welnovo
{
    public enum PenConnectionStatus : byte
    {
        Disconnected,
        Connected,
        Plug,
        Unplug,
    }
}
