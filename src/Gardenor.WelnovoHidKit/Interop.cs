/*
 * Maps managed calls onto the native WelnovoHidKit library through cdecl P/Invoke entry points.
 * KitInitialize takes an owner type, which ApplicationType supplies from the APPLICATION_TYPE
 * constants, and an arrival callback that hands back an IntPtr device handle. That handle type is
 * what the per-device functions take for removal and data notifications, path lookup, vendor
 * commands and raw-data switches. Callback delegates reach native code as function pointers, so a
 * managed reference to each must be held while it stays registered, or the garbage collector may
 * reclaim it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Gardenor.WelnovoHidKit
{
	/// <summary>
	/// Values come from the constants below, so casting to int gives 1 or 2 for KitInitialize's
	/// ownerType.
	/// </summary>
	public enum ApplicationType
	{
		Window = Interop.APPLICATION_TYPE_WINDOW,
		Service = Interop.APPLICATION_TYPE_SERVICE
	};

	/// <summary>
	/// Marshaled as its underlying int: motion 0, key 1, tip 2.
	/// </summary>
	public enum RawDataType
	{
		RawDataMotion = 0,
		RawDataKey,
		RawDataTip
	}

	public abstract class Interop
	{
		//
		// Those constants are MACROs in WelnovoHidKit.dll
		//
		public const int APPLICATION_TYPE_WINDOW = 0x0001;	// Generic window application (either main or child dialog)
		public const int APPLICATION_TYPE_SERVICE = 0x002;	// Servics(non-window) application

		// CLIENTLIB API 
		[DllImportAttribute("WelnovoHidKit", EntryPoint = "KitInitialize", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern bool KitInitialize(int ownerType, EVT_WELNOVO_HIDDEVICE_ARRIVAL_NOTIFY arrivalNotifyCallback);

		[DllImportAttribute("WelnovoHidKit", EntryPoint = "KitCleanup", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern void KitCleanup();

		internal delegate void EVT_WELNOVO_HIDDEVICE_ARRIVAL_NOTIFY(IntPtr handle);

		[DllImportAttribute("WelnovoHidKit", EntryPoint = "RegisterDeviceRemovedNotify", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern bool RegisterDeviceRemovedNotify(
			IntPtr handle,
			EVT_WELNOVO_HIDDEVICE_REMOVED_NOTIFY removedNotify
			);

		[DllImportAttribute("WelnovoHidKit", EntryPoint = "UnregisterDeviceRemovedNotify", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern void UnregisterDeviceRemovedNotify(IntPtr handle);

		internal delegate void EVT_WELNOVO_HIDDEVICE_REMOVED_NOTIFY(IntPtr handle);

		[DllImportAttribute("WelnovoHidKit", EntryPoint = "RegisterDeviceDataReceivedNotify", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern bool RegisterDeviceDataReceivedNotify(
			IntPtr handle,
			EVT_WELNOVO_HIDDEVICE_DATARECEIVED_NOTIFY dataReceivedCallback
			);

		[DllImportAttribute("WelnovoHidKit", EntryPoint = "UnregisterDeviceDataReceivedNotify", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern void UnregisterDeviceDataReceivedNotify(
			IntPtr handle
			);

		/// <summary>
		/// receivedData points to native memory holding dataLength bytes; copy it into a managed
		/// array, for example with Marshal.Copy, before wrapping it in DataReceivedEventArgs.
		/// </summary>
		internal delegate void EVT_WELNOVO_HIDDEVICE_DATARECEIVED_NOTIFY(IntPtr handle, IntPtr receivedData, int dataLength);

		/// <summary>
		/// sbPath is filled as an ANSI string, so its capacity should be at least maxLen to keep
		/// native writes inside the marshaled buffer.
		/// </summary>
		[DllImportAttribute("WelnovoHidKit", EntryPoint = "GetHidDevicePath", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern int GetHidDevicePath(IntPtr handle,System.Text.StringBuilder sbPath, int maxLen);

		/// <summary>
		/// data goes across as a pointer to its first byte, and length must not exceed data.Length;
		/// retryCnt and delay pass through unchanged.
		/// </summary>
		[DllImportAttribute("WelnovoHidKit", EntryPoint = "SendVendorCommand", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern bool SendVendorCommand(IntPtr handle,
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] data, 
			int length, 
			int retryCnt, 
			int delay
			);

		/// <summary>
		/// A byte array is blittable and gets pinned rather than copied, so bytes written on the
		/// native side land directly in data.
		/// </summary>
		[DllImportAttribute("WelnovoHidKit", EntryPoint = "GetVendorCommand", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern bool GetVendorCommand(IntPtr handle,
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] data,
			int length
			);

		[DllImportAttribute("WelnovoHidKit", EntryPoint = "SetVendorCommand", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern bool SetVendorCommand(IntPtr handle,
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] data,
			int length
			);

		/// <summary>
		/// The bool parameter and result use the default four-byte Win32 BOOL marshaling.
		/// </summary>
		[DllImportAttribute("WelnovoHidKit", EntryPoint = "EnableHidRawData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		internal static extern bool EnableHidRawData(IntPtr handle,
			RawDataType rawDataType,
			bool enabled
			);
	}
}
