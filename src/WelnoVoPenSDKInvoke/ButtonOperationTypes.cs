/*
 * Declares the byte-level pieces of a pen's button configuration: an enum of button operations, an
 * enum choosing default or custom behaviour, and sequential-layout structs that
 * WelnovoPenUserPreferenceFactory converts to and from the pen's custom-data bytes with Marshal.
 * Field order is byte order. With only byte-sized fields there is no padding, so each button
 * setting marshals to 3 bytes. MouseButtonSetting marshals to 16 bytes: the 2-byte CheckCode, then
 * 3 spotlight bytes, 5 magnifier bytes, 5 laser bytes and 1 CurrentIndex byte. Reordering or
 * resizing any field shifts every later offset the factory reads and writes.
 */
using System;
using System.Runtime.InteropServices;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// チェックコード
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct CheckCode
    {
        public byte Prefix;
        /// <summary>
        /// Filled by the factory with the low byte of the sum of the MouseButtonSetting bytes from
        /// index 2 on, so the two CheckCode bytes themselves are excluded.
        /// </summary>
        public byte CheckSum;
    }

    /// <summary>
    /// ボタン操作の識別子
    /// </summary>
    [Serializable]
    public enum KeyOperationTypes : byte
    {
        /// <summary>
        /// Explicit byte values; None is zero, which is also the default of an uninitialised field.
        /// </summary>
        None = 0x00,
        Click = 0x01,
        DoubleClick = 0x02,
        LongPressDown = 0x03,
        LongPressUp = 0x04,
        LongPressExtensionDown = 0x05,
        LongPressExtensionUp = 0x06
    }

    /// <summary>
    /// キー設定方法の種類
    /// </summary>
    public enum KeySettingTypes : byte
    {
        /// <summary>
        /// Zero is Default, so a freshly created setting struct starts as Default.
        /// </summary>
        Default = 0,
        Custom = 1
    }

    /// <summary>
    /// ショートカットキー用のボタン設定
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ShortcutButtonSetting
    {
        public KeySettingTypes Type;
        /// <summary>
        /// Being const, DATA_LENGTH takes no space in the marshalled layout; the struct marshals as
        /// Type followed by exactly two data bytes.
        /// </summary>
        public const int DATA_LENGTH = 2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DATA_LENGTH)]
        public byte[] data;
    }

    /// <summary>
    /// ページ送り用のボタン設定
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PageButtonSetting
    {
        public KeySettingTypes Type;
        /// <summary>
        /// Same 3-byte shape as ShortcutButtonSetting: one Type byte and two data bytes.
        /// </summary>
        public const int DATA_LENGTH = 2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DATA_LENGTH)]
        public byte[] data;
    }


    /// <summary>
    /// スポットライトのカスタム設定
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SpotLightSetting
    {
        public byte Alpha;
        public byte Size;
        public byte Reserve;
    }

    /// <summary>
    /// マグニファイアのカスタム設定
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct MagnifierSetting
    {
        public byte Size;
        public byte B;
        public byte G;
        public byte R;
        public byte Reserve;
    }

    /// <summary>
    /// レーザーペンのカスタム設定
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct LaserPenSetting
    {
        public byte Size;
        public byte B;
        public byte G;
        public byte R;
        public byte Reserve;
    }

    /// <summary>
    /// マウス入力デバイスのカスタム設定
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct MouseButtonSetting
    {
        /// <summary>
        /// Must stay first: the checksum covers everything after these two bytes, and the 30-byte
        /// reply format checks them at offsets 14 and 15.
        /// </summary>
        public CheckCode CheckCodeSetting;
        public SpotLightSetting SpotLightSetting;
        public MagnifierSetting MagnifierSetting;
        public LaserPenSetting LaserPenSetting;
        public byte CurrentIndex;
    }
}
