using System;
using System.Runtime.InteropServices;

namespace Gardenor.WpsPlugin.BribeRia
{
    /// <summary>
    /// Thin wrapper over the user32 pointer input and window style calls the overlay uses.
    /// </summary>
    internal sealed class Win32
    {
        public const int GWL_EXSTYLE = -20;

        /// <summary>
        /// The overlay's extended style: layered (its transparency), topmost, and never
        /// activated, so the slide show keeps the input focus.
        /// </summary>
        public const int WL_NEWLONG = WS_EX_TOPMOST | WS_EX_LAYERED | WS_EX_NOACTIVATE;

        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_LAYERED = 0x00080000;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        private const string User32DllName = "user32.dll";

        /// <summary>
        /// Returns the previous extended style; 0 means the call failed.
        /// </summary>
        [DllImport(User32DllName, SetLastError = true)]
        public static extern int SetWindowLong(IntPtr hwnd, int nIndex, int dwNewLong);

        [DllImport(User32DllName, SetLastError = true)]
        public static extern bool RegisterPointerInputTarget(IntPtr hwnd, PointerInputType pointerType);

        [DllImport(User32DllName, SetLastError = true)]
        public static extern bool UnregisterPointerInputTarget(IntPtr hwnd, PointerInputType pointerType);

        [DllImport(User32DllName)]
        public static extern bool GetPointerType(uint pointerId, ref PointerInputType pointerType);

        [DllImport(User32DllName)]
        public static extern bool GetPointerPenInfo(uint pointerId, [In, Out] ref PointerPenInfo penInfo);

        /// <summary>
        /// The pointer id sits in the low 16 bits of wParam.
        /// </summary>
        public static uint GetPointerIDWParam(uint wParam)
        {
            return ((HiLoWord)wParam).Low;
        }

        /// <summary>
        /// Screen x in the low word of lParam.
        /// </summary>
        public static uint GetXLParam(uint lParam)
        {
            return ((HiLoWord)lParam).Low;
        }

        /// <summary>
        /// Screen y in the high word of lParam.
        /// </summary>
        public static uint GetYLParam(uint lParam)
        {
            return ((HiLoWord)lParam).High;
        }
    }
}
