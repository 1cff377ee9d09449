/*
 * Declares the native entry points of kgvpenapi.dll with the cdecl calling convention. OpenDevice
 * returns the handle that each other function takes as its first argument. The settings and report
 * functions receive a pointer to unmanaged memory that the caller fills or reads.
 */
using System;
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo
{
    public sealed class KGVPenAPI
    {
        /// <summary>
        /// A zero handle is what DeviceService treats as the device not being open.
        /// </summary>
        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern IntPtr OpenDevice();

        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool CloseDevice(IntPtr devHandle);

        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool EnableStylusDetermine(IntPtr handle);

        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool DisableStylusDetermine(IntPtr handle);

        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool SetDetermineSettings(IntPtr handle, IntPtr settings);

        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool GetDetermineSettings(IntPtr handle, IntPtr settings);

        /// <summary>
        /// The bool returns use the default marshaling, a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool SendStylusReport(IntPtr handle, IntPtr penData);

        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool SendMouseReport(IntPtr handle, IntPtr mouseData);

        [DllImport("kgvpenapi.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool SendKeyboardReport(IntPtr handle, IntPtr keyboardData);
    }
}
