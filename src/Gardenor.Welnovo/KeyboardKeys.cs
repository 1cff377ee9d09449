/*
 * Builds two static lookup tables that turn Windows virtual-key bytes into HID keyboard bytes,
 * filled once in the static constructor. GetKeyboardKeys and GetKeyboardKey split input keys into
 * a list of normal key bytes and one OR-combined modifier byte, which DeviceService.SendKey puts
 * into its reports.
 */
using System.Collections.Generic;
using Gardenor.Welnovo;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// HID QB Keyboard Keys
    /// 具体参考:HID Usage Tables for Keyboards and Keypad Page(0x07
    /// </summary>
    public class KeyboardKeys
    {
        /// <summary>
        /// Keys are virtual-key bytes and values are HID key bytes. The normal table is searched
        /// before the modifier table.
        /// </summary>
        public static Dictionary<byte, byte> normalKeys;

        public static Dictionary<byte, byte> modifierKeys;

        private static readonly byte LETTER_KEY_COUNT;

        private static readonly byte MAIN_NUMBER_KEY_COUNT;

        private static readonly byte NUMPAD_NUMBER_KEY_COUNT;

        private static readonly byte F1_F12_KEY_COUNT;

        private static readonly byte F13_F24_KEY_COUNT;

        /// <summary>
        /// Normal keeps input order and repeats, while Modifier merges every mapped modifier into
        /// one byte.
        /// </summary>
        public List<byte> Normal = new List<byte>();

        public byte Modifier;

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so any new entry that overlaps an existing one
        /// would make the first use of this class fail.
        /// </summary>
        static KeyboardKeys()
        {
            LETTER_KEY_COUNT = 26;
            MAIN_NUMBER_KEY_COUNT = 10;
            NUMPAD_NUMBER_KEY_COUNT = 10;
            F1_F12_KEY_COUNT = 12;
            F13_F24_KEY_COUNT = 12;

            normalKeys = new Dictionary<byte, byte>();

            // Maps a consecutive run: 0x41 to 0x5A become 0x04 to 0x1D, for example 0x43 (i = 2)
            // becomes 0x06.
            for (int i = 0; i < LETTER_KEY_COUNT; i++)
            {
                normalKeys.Add((byte)(0x41 + i), (byte)(0x04 + i));
            }

            normalKeys.Add(0x30, 0x27); //0是不一样的按键，单独处理
            // i = 1 maps 0x31 to 0x1E, up to i = 9 mapping 0x39 to 0x26. That is why 0x30 is added
            // above with 0x27, the byte after this run.
            for (int i = 1; i < MAIN_NUMBER_KEY_COUNT; i++)
            {
                normalKeys.Add((byte)(0x30 + i), (byte)(0x1E + i - 1));
            }

            normalKeys.Add(0x60, 0x62); //NumPad 0
            // i = 1 maps 0x61 to 0x59, up to i = 9 mapping 0x69 to 0x61, while 0x60 was set
            // separately to 0x62.
            for (int i = 1; i < NUMPAD_NUMBER_KEY_COUNT; i++)
            {
                normalKeys.Add((byte)(0x60 + i), (byte)(0x59 + i - 1));
            }

            for (int i = 0; i < F1_F12_KEY_COUNT; i++)
            {
                normalKeys.Add((byte)(0x70 + i), (byte)(0x3A + i));
            }

            // Maps 0x7C to 0x87 onto 0x68 to 0x73, for example i = 11 gives 0x87 to 0x73.
            for (int i = 0; i < F13_F24_KEY_COUNT; i++)
            {
                normalKeys.Add((byte)(0x7C + i), (byte)(0x68 + i));
            }

            normalKeys.Add(0x0D, 0x28); //Return
            normalKeys.Add(0x1B, 0x29); //Escape
            normalKeys.Add(0x08, 0x2A); //Back
            normalKeys.Add(0x09, 0x2B); //Tab
            normalKeys.Add(0x20, 0x2C); //Space
            normalKeys.Add(0x14, 0x39); //Capslock
            normalKeys.Add(0x25, 0x50); //Left
            normalKeys.Add(0x27, 0x4F); //Right
            normalKeys.Add(0x2C, 0x46); //PrintScreen
            normalKeys.Add(0x2D, 0x49); //Insert
            normalKeys.Add(0x2E, 0x4C); //Delete
            normalKeys.Add(0x21, 0x4B); //PageUp
            normalKeys.Add(0x22, 0x4E); //PageDown

            // Three virtual-key bytes can share one modifier value, so 0x10 and 0xA1 together OR
            // the same bits in once.
            modifierKeys = new Dictionary<byte, byte> {
                { 0x10, (byte)ModifierKeysEnum.LeftShift},
                { 0xA0, (byte)ModifierKeysEnum.LeftShift},
                { 0xA1, (byte)ModifierKeysEnum.LeftShift},
                { 0x11, (byte)ModifierKeysEnum.LeftCtrl},
                { 0xA2, (byte)ModifierKeysEnum.LeftCtrl},
                { 0xA3, (byte)ModifierKeysEnum.LeftCtrl},
                { 0x12, (byte)ModifierKeysEnum.LeftAlt},
                { 0xA4, (byte)ModifierKeysEnum.LeftAlt},
                { 0xA5, (byte)ModifierKeysEnum.LeftAlt},
                { 0x5B, (byte)ModifierKeysEnum.LeftGui},
                { 0x5C, (byte)ModifierKeysEnum.LeftGui}
            };
        }

        /// <summary>
        /// 获取虚拟键对应的HID键
        /// </summary>
        /// <param name="keys">虚拟键值集合</param>
        /// <returns>HID键</returns>
        public static KeyboardKeys GetKeyboardKeys(byte[] keys)
        {
            KeyboardKeys outKeys = new KeyboardKeys();
            // Bytes found in neither table are skipped without error, and the returned object is
            // never null.
            foreach (byte key in keys)
            {
                if (normalKeys.ContainsKey(key))
                {
                    outKeys.Normal.Add(normalKeys[key]);
                }
                else if (modifierKeys.ContainsKey(key))
                {
                    outKeys.Modifier |= modifierKeys[key];
                }
            }
            return outKeys;
        }

        /// <summary>
        /// 获取虚拟键对应的HID键
        /// </summary>
        /// <param name="key">虚拟键值</param>
        /// <returns>HID键</returns>
        public static KeyboardKeys GetKeyboardKey(byte key)
        {
            KeyboardKeys outKeys = new KeyboardKeys();
            if (normalKeys.ContainsKey(key))
            {
                outKeys.Normal.Add(normalKeys[key]);
            }
            else if (modifierKeys.ContainsKey(key))
            {
                outKeys.Modifier |= modifierKeys[key];
            }
            return outKeys;
        }
    }
}
