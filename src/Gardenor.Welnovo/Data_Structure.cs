using System;
using System.Runtime.InteropServices;
namespace Gardenor.Welnovo
{
    /// <summary>
    /// 笔设备按键数据结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ButtonData
    {
        /// <summary>
        /// 按键编号
        /// </summary>
        public ButtonFlags ButtonFlags;
        /// <summary>
        /// 时间戳
        /// </summary>
        public UInt16 Timestamp;
    }
    /// <summary>
    /// The bits match RawPenFlags values only as far as the shown assignments require: TipData and
    /// MotionData store RawPenFlags in a ButtonFlags field. Bit 0 has no name here.
    /// </summary>
    public enum ButtonFlags : byte
    {
        /// <summary>
        /// The pen is unknown.
        /// </summary>
        ButtonFlags_None = 0,
        /// <summary>
        /// Indicates the pen is in eraser mode.
        /// </summary>
        ButtonFlags_Eraser = 1 << 1,
        /// <summary>
        /// For the switch message, it's eaqual to "pageDown" and "writing reading" mode.
        /// For the motion mesage, it indicates the index of transposition.
        /// </summary>
        ButtonFlags_PageDown = 1 << 2,
        /// <summary>
        /// For the switch message, it's eaqual to "pageUP" and "original mode" .
        /// For the motion mesage, it indicates the direction of transposition.
        /// </summary>
        ButtonFlags_PageUp = 1 << 3,
        /// <summary>
        /// for motion message
        /// </summary>
        ButtonFlags_Motion = 1 << 4,
        /// <summary>
        ///默认按键
        /// </summary>
        ButtonFlags_Tailend = 1 << 5,
        /// <summary>
        /// The SDK's names (WelnoVoPenSDKInvoke) for the same buttons.
        /// </summary>
        None = ButtonFlags_None,
        Eraser = ButtonFlags_Eraser,
        KeyDown = ButtonFlags_PageDown,
        KeyUp = ButtonFlags_PageUp,
        MotionButton = ButtonFlags_Motion,
        ShortcutButton = ButtonFlags_Tailend,
    }
    /// <summary>
    /// 笔设备HID赂值
    /// </summary>
    public enum HIDKeys : int
    {
        None = 0,
        A = 4,
        B = 5,
        C = 6,
        D = 7,
        E = 8,
        F = 9,
        G = 10,
        H = 11,
        I = 12,
        J = 13,
        K = 14,
        L = 15,
        M = 16,
        N = 17,
        O = 18,
        P = 19,
        Q = 20,
        R = 21,
        S = 22,
        T = 23,
        U = 24,
        V = 25,
        W = 26,
        X = 27,
        Y = 28,
        Z = 29,
        D1 = 30,
        D2 = 31,
        D3 = 32,
        D4 = 33,
        D5 = 34,
        D6 = 35,
        D7 = 36,
        D8 = 37,
        D9 = 38,
        D0 = 39,
        /// <summary>
        /// Return and Enter share usage 40, so converting 40 back to a name gives only one of them.
        /// </summary>
        Return = 40,
        Enter = 40,
        Escape = 41,
        Back = 42,
        Tab = 43,
        Space = 44,
        OemMinus = 45,
        Oemplus = 46,
        OemOpenBrackets = 47,
        OemCloseBrackets = 48,
        OemPipe = 49,
        Oemtilde = 50,
        OemSemicolon = 51,
        OemQuotes = 52,
        Oemcomma = 54,
        OemPeriod = 55,
        OemQuestion = 56,
        CapsLock = 57,
        F1 = 58,
        F2 = 59,
        F3 = 60,
        F4 = 61,
        F5 = 62,
        F6 = 63,
        F7 = 64,
        F8 = 65,
        F9 = 66,
        F10 = 67,
        F11 = 68,
        F12 = 69,
        PrintScreen = 70,
        Scroll = 71,
        Pause = 72,
        Insert = 73,
        Home = 74,
        PageUp = 75,
        Delete = 76,
        End = 77,
        PageDown = 78,
        Right = 79,
        Left = 80,
        Down = 81,
        Up = 82,
        NumLock = 83,
        Divide = 84,
        Multiply = 85,
        Subtract = 86,
        Add = 87,
        Separator = 88,
        NumPad1 = 89,
        NumPad2 = 90,
        NumPad3 = 91,
        NumPad4 = 92,
        NumPad5 = 93,
        NumPad6 = 94,
        NumPad7 = 95,
        NumPad8 = 96,
        NumPad9 = 97,
        NumPad0 = 98,
        Decimal = 99,
        F13 = 104,
        F14 = 105,
        F15 = 106,
        F16 = 107,
        F17 = 108,
        F18 = 109,
        F19 = 110,
        F20 = 111,
        F21 = 112,
        F22 = 113,
        F23 = 114,
        F24 = 115,
        Execute = 116,
        Help = 117,
        Select = 119,
        /// <summary>
        /// These modifier values are bit masks for the modifier byte, not key usages. They overlap
        /// letter codes (LMenu = A = 4), so a value alone cannot tell the two groups apart.
        /// </summary>
        LControlKey = 1,
        LShiftKey = 2,
        LMenu = 4,
        LWin = 8,
        RControlKey = 16,
        RShiftKey = 32,
        RMenu = 64,
        RWin = 128
    }
    /// <summary>
    /// 笔设备键盘报告
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HidKeyboardReport
    {
        /// <summary>
        /// HID标准报文域
        /// </summary>
        public Input Input;
    }
}
