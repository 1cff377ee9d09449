/*
 * Declares the user32 entry points and message numbers the ink page uses for Windows pointer input
 * and for its window style. The helpers at the end take a message's wParam or lParam, cut to 32
 * bits, and split it through HiLoWord: the pointer ID comes from the low word of wParam, and the x
 * and y coordinates come from the low and high words of lParam.
 */
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo.InkPage
{

    internal sealed class Win32
    {
        /// <summary>
        /// Pointer message numbers handled in a window procedure; the NC forms arrive for the
        /// window's non-client area.
        /// </summary>
        public const int WM_NCPOINTERUPDATE = 0x241;
        public const int WM_NCPOINTERDOWN = 0x242;
        public const int WM_NCPOINTERUP = 0x243;
        public const int WM_POINTERUPDATE = 0x245;
        public const int WM_POINTERDOWN = 0x246;
        public const int WM_POINTERUP = 0x247;
        public const int WM_POINTERENTER = 0x249;
        public const int WM_POINTERLEAVE = 0x24A;
        public const int WM_POINTERACTIVATE = 0x24B;
        public const int WM_POINTERCAPTURECHANGED = 0x24C;
        public const int WM_TOUCHHITTESTING = 0x24D;
        public const int WM_POINTERWHEEL = 0x24E;
        public const int WM_POINTERHWHEEL = 0x24F;
        public const int DM_POINTERHITTEST = 0x250;
        /// <summary>
        /// Index passed to SetWindowLong to replace the window's extended style.
        /// </summary>
        public const int GWL_EXSTYLE = -20;

        /// <summary>
        /// The slide-show overlay's extended style: layered (its transparency), topmost, and never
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
        public static extern int SetWindowLong(nint hwnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Redirects pointer input of the given type to this window; SetLastError lets
        /// Marshal.GetLastWin32Error report why a false result failed.
        /// </summary>
        [DllImport(User32DllName, SetLastError = true)]
        public static extern bool RegisterPointerInputTarget(nint hwnd, PointerInputType pointerType);

        [DllImport(User32DllName, SetLastError = true)]
        public static extern bool UnregisterPointerInputTarget(nint hwnd, PointerInputType pointerType);

        /// <summary>
        /// Fills pointerType for a pointer ID taken from a pointer message's wParam.
        /// </summary>
        [DllImport(User32DllName)]
        public static extern bool GetPointerType(uint pointerId, ref PointerInputType pointerType);

        /// <summary>
        /// Fills penInfo for a pen pointer; the struct is marshaled both in and out.
        /// </summary>
        [DllImport(User32DllName)]
        public static extern bool GetPointerPenInfo(uint pointerId, [In, Out] ref PointerPenInfo penInfo);

        [DllImport(User32DllName)]
        public static extern int SetForegroundWindow(nint hwnd);

        public static uint GetPointerIDWParam(uint wParam)
        {
            // The pointer ID is the low word; for example, a wParam of 0x00050003 gives 3.
            return ((HiLoWord)wParam).Low;
        }

        public static uint GetXLParam(uint lParam)
        {
            // Returned as the raw unsigned word, in the range 0 to 65535.
            return ((HiLoWord)lParam).Low;
        }

        // Extracts the hi bits from the lparam, as needed.
        public static uint GetYLParam(uint lParam)
        {
            return ((HiLoWord)lParam).High;
        }
    }
}
