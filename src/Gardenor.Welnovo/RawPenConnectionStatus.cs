namespace Gardenor.Welnovo
{
    public enum RawPenConnectionStatus : byte
    {
        /// <summary>
        /// Values are raw status bytes from the device, so the numbers must stay as listed.
        /// </summary>
        Disconnected    = 0x00,
        Connected       = 0x01,
        Plug            = 0x02,
        Unplug          = 0x03,
        /// <summary>
        /// The receiver pen's name for a connected pen while the receiver still acts as a mouse.
        /// </summary>
        ConnectedMouse  = Connected
    };
}
