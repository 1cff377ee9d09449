/*
 * Wraps a native HID helper library in static methods that pick, on each call, between the 64-bit
 * and 32-bit copy of the same DLL. The bitness test runs once when the type initializes, and every
 * public wrapper branches on it to reach the matching extern declaration. Callbacks flow back from
 * native code: KitInitialize hands over an arrival handler, the Register methods attach removal
 * and data handlers to a device handle, and the Unregister methods detach them by that same
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace BeltaNia
{
    internal class Interop
    {
        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so 8 selects the x64
        /// imports; a process cannot change bitness, so reading this once is enough.
        /// </summary>
        private static bool isProcess64bit = (IntPtr.Size == 8) ? true : false;

        // 32bit
        internal const string DllAssemblyName_x86 = @"x86\WelnovoHidKit.dll";

        // 64bit
        internal const string DllAssemblyName_x64 = @"x64\WelnovoHidKit.dll";

        /// <summary>
        /// Native code calls these delegates through function pointers, and the marshaler keeps a
        /// delegate alive only for the call that passes it, so callers must hold a reference for as
        /// long as the library may invoke it.
        /// </summary>
        internal delegate void HidDeviceArrivalNotifyHandler(IntPtr handle);

        /// <summary>
        /// Data arrives as a native pointer plus an int length rather than a managed array, so
        /// turning it into a byte[] is left to the handler.
        /// </summary>
        internal delegate void HidDeviceDataReceivedNotifyHandler(
            IntPtr handle, IntPtr receivedData, int dataLength);

        internal delegate void HidDeviceRemovedNotifyHandler(IntPtr handle);

        #region KitInitialize
        /// <summary>
        /// Both declarations bind the same entry point name to different files; P/Invoke resolves a
        /// DLL on the first call of an import, so these wrappers never load the file for the other
        /// bitness.
        /// </summary>
        [DllImport(
            DllAssemblyName_x64,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "KitInitialize")]
        private static extern bool KitInitialize_x64([In] int ownerType,
            [In] HidDeviceArrivalNotifyHandler arrivalNotifyCallback);

        [DllImport(
            DllAssemblyName_x86,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "KitInitialize")]
        private static extern bool KitInitialize_x86([In] int ownerType,
            [In] HidDeviceArrivalNotifyHandler arrivalNotifyCallback);

        // KitInitialize
        public static bool KitInitialize(int ownerType, HidDeviceArrivalNotifyHandler arrivalNotifyCallback)
        {
            // ownerType carries an ApplicationType value, such as 1 for Window; the bool result
            // uses default marshaling of a 4-byte Win32 BOOL, where any nonzero value reads as
            // true.
            if (isProcess64bit)
            {
                return KitInitialize_x64(ownerType, arrivalNotifyCallback);
            }

            return KitInitialize_x86(ownerType, arrivalNotifyCallback);
        }
        #endregion

        #region KitCleanup
        [DllImport(
            DllAssemblyName_x64,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "KitCleanup")]
        private static extern void KitCleanup_x64();

        [DllImport(
            DllAssemblyName_x86,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "KitCleanup")]
        private static extern void KitCleanup_x86();

        // KitCleanup
        public static void KitCleanup()
        {
            // Cleanup goes to the same helper that was initialized, since isProcess64bit cannot change
            // within a process.
            if (isProcess64bit)
            {
                KitCleanup_x64();
            }
            else
            {
                KitCleanup_x86();
            }
        }
        #endregion

        #region RegisterDeviceRemovedNotify
        /// <summary>
        /// The handle is passed through unchanged; the wrapper adds no check, so a zero or stale
        /// handle reaches native code as it is.
        /// </summary>
        [DllImport(
            DllAssemblyName_x64,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "RegisterDeviceRemovedNotify")]
        private static extern bool RegisterDeviceRemovedNotify_x64([In] IntPtr handle,
            [In] HidDeviceRemovedNotifyHandler removedNotify);

        [DllImport(
            DllAssemblyName_x86,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "RegisterDeviceRemovedNotify")]
        private static extern bool RegisterDeviceRemovedNotify_x86([In] IntPtr handle,
            [In] HidDeviceRemovedNotifyHandler removedNotify);

        // RegisterDeviceRemovedNotify
        public static bool RegisterDeviceRemovedNotify(IntPtr handle, HidDeviceRemovedNotifyHandler removedNotify)
        {
            // The native bool result is returned unchanged, and false raises no exception, so
            // checking it is the caller's job.
            if (isProcess64bit)
            {
                return RegisterDeviceRemovedNotify_x64(handle, removedNotify);
            }

            return RegisterDeviceRemovedNotify_x86(handle, removedNotify);
        }
        #endregion

        #region UnregisterDeviceRemovedNotify
        [DllImport(
            DllAssemblyName_x64,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "UnregisterDeviceRemovedNotify")]
        private static extern void UnregisterDeviceRemovedNotify_x64([In] IntPtr handle);

        [DllImport(
            DllAssemblyName_x86,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "UnregisterDeviceRemovedNotify")]
        private static extern void UnregisterDeviceRemovedNotify_x86([In] IntPtr handle);

        // UnregisterDeviceRemovedNotify
        public static void UnregisterDeviceRemovedNotify(IntPtr handle)
        {
            // Unregistering takes only the handle, so the delegate given at registration is not
            // passed back; keeping it referenced until this call returns stops native code from
            // calling a collected delegate.
            if (isProcess64bit)
            {
                UnregisterDeviceRemovedNotify_x64(handle);
            }
            else
            {
                UnregisterDeviceRemovedNotify_x86(handle);
            }
        }
        #endregion

        #region RegisterDeviceDataReceivedNotify
        [DllImport(
            DllAssemblyName_x64,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "RegisterDeviceDataReceivedNotify")]
        private static extern bool RegisterDeviceDataReceivedNotify_x64([In] IntPtr handle,
            [In] HidDeviceDataReceivedNotifyHandler dataReceivedCallback);

        [DllImport(
            DllAssemblyName_x86,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "RegisterDeviceDataReceivedNotify")]
        private static extern bool RegisterDeviceDataReceivedNotify_x86([In] IntPtr handle,
            [In] HidDeviceDataReceivedNotifyHandler dataReceivedCallback);

        // RegisterDeviceDataReceivedNotify
        public static bool RegisterDeviceDataReceivedNotify(IntPtr handle, HidDeviceDataReceivedNotifyHandler dataReceivedCallback)
        {
            // Both branches pass the same arguments; only the DLL path differs, as in every other
            // wrapper here.
            if (isProcess64bit)
            {
                return RegisterDeviceDataReceivedNotify_x64(handle, dataReceivedCallback);
            }

            return RegisterDeviceDataReceivedNotify_x86(handle, dataReceivedCallback);
        }
        #endregion

        #region UnregisterDeviceDataReceivedNotify
        [DllImport(
            DllAssemblyName_x64,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "UnregisterDeviceDataReceivedNotify")]
        private static extern void UnregisterDeviceDataReceivedNotify_x64([In] IntPtr handle);

        [DllImport(
            DllAssemblyName_x86,
            CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi,
            EntryPoint = "UnregisterDeviceDataReceivedNotify")]
        private static extern void UnregisterDeviceDataReceivedNotify_x86([In] IntPtr handle);

        // UnregisterDeviceDataReceivedNotify
        public static void UnregisterDeviceDataReceivedNotify(IntPtr handle)
        {
            // As with the removal variant, nothing is returned, so the wrapper gives no sign of
            // whether the handle had a data handler attached.
            if (isProcess64bit)
            {
                UnregisterDeviceDataReceivedNotify_x64(handle);
            }
            else
            {
                UnregisterDeviceDataReceivedNotify_x86(handle);
            }
        }
        #endregion
    }
}
