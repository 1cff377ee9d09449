namespace Gardenor.Welnovo
{
    /// <summary>
    /// Bits of the keyboard report's modifier byte, the same values as HIDKeys' left modifiers.
    /// </summary>
    public enum ModifierKeysEnum : byte
    {
        LeftCtrl = (byte)HIDKeys.LControlKey,
        LeftShift = (byte)HIDKeys.LShiftKey,
        LeftAlt = (byte)HIDKeys.LMenu,
        LeftGui = (byte)HIDKeys.LWin,
    }
}
