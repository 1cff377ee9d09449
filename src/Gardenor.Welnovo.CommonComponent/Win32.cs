/*
 * Declares user32, kernel32 and SetupAPI imports, with the constants and structs they marshal, for
 * watching device changes and for enabling or disabling devices. A window registers with
 * RegisterDeviceNotification, receives WM_DEVICECHANGE, and later unregisters the returned handle.
 * SetupAPI work follows a fixed order. SetupDiGetClassDevs yields a set handle, and
 * SetupDiEnumDeviceInfo runs from index 0 until it returns false. Property reads or a state change
 * go through SetupDiSetClassInstallParams and SetupDiCallClassInstaller.
 * SetupDiGetDeviceInstallParams then tells whether a restart is needed, and
 * SetupDiDestroyDeviceInfoList frees the set.
 */
using System;
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo.CommonComponent
{
    /// <summary>
    /// Windows API 调用类
    /// </summary>
    public class Win32
    {
        private const string User32DllName = "user32.dll";

        private const string SetupApiDllName = "setupapi.dll";

        /// <summary>
        /// 537 is 0x0219; wParam then names the event, for example DBT_DEVNODES_CHANGED when a
        /// device is added to or removed from the tree.
        /// </summary>
        public const int WM_DEVICECHANGE = 537;

        public const int DBT_DEVNODES_CHANGED = 7;

        /// <summary>
        /// With this SetupDiGetClassDevs flag, the GUID is read as a device interface class rather
        /// than a setup class.
        /// </summary>
        public const int DIGCF_DEVICEINTERFACE = 16;

        public const int DEVPROP_TYPE_UINT32 = 7;

        /// <summary>
        /// This status bit of a device node is set when the device reports a problem code.
        /// </summary>
        public const int DN_HAS_PROBLEM = 1024;

        /// <summary>
        /// This goes in SP_CLASSINSTALL_HEADER.InstallFunction and is passed to
        /// SetupDiCallClassInstaller. Together with DICS_ENABLE or DICS_DISABLE in StateChange and
        /// DICS_FLAG_GLOBAL in Scope, it changes the device's state in all hardware profiles.
        /// </summary>
        public const uint DIF_PROPERTYCHANGE = 18u;

        public const uint DICS_FLAG_GLOBAL = 1u;

        public const int DICS_ENABLE = 1;

        public const int DICS_DISABLE = 2;

        /// <summary>
        /// These bits are read from SP_DEVINSTALL_PARAMS.Flags after the class installer runs;
        /// either one means the change takes effect only after a restart or reboot.
        /// </summary>
        public const int DI_NEEDRESTART = 128;

        public const int DI_NEEDREBOOT = 256;

        /// <summary>
        /// Taken from kernel32; Marshal.GetLastWin32Error is the usual way to read errors set by the
        /// SetLastError imports here.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint GetLastError();

        /// <summary>
        /// hRecipient is a window handle when flags is DEVICE_NOTIFY_WINDOW_HANDLE, and
        /// notificationFilter points to an unmanaged copy of BroadcastDeviceInterface; a zero
        /// return means failure.
        /// </summary>
        [DllImport(User32DllName, SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr notificationFilter, DeviceNotification flags);

        [DllImport(User32DllName, SetLastError = true)]
        public static extern bool UnregisterDeviceNotification(IntPtr handle);

        [DllImport(SetupApiDllName, CharSet = CharSet.Auto)]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, [MarshalAs(UnmanagedType.LPTStr)] string Enumerator, IntPtr hwndParent, uint Flags);

        [DllImport(SetupApiDllName, SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport(SetupApiDllName, SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        /// <summary>
        /// Usually called twice: first with a zero buffer to learn requiredSize, then with an
        /// allocated buffer. propertyType reports DEVPROP_TYPE_UINT32 for 4-byte integer
        /// properties.
        /// </summary>
        [DllImport(SetupApiDllName, SetLastError = true)]
        public static extern bool SetupDiGetDevicePropertyW(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref DEVPROPKEY propertyKey, out uint propertyType, IntPtr propertyBuffer, int propertyBufferSize, out int requiredSize, uint flags);

        /// <summary>
        /// ClassInstallParams points to a marshaled SP_PROPCHANGE_PARAMS, and the size passed is
        /// that of the whole struct.
        /// </summary>
        [DllImport(SetupApiDllName, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiSetClassInstallParams(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, IntPtr ClassInstallParams, int ClassInstallParamsSize);

        [DllImport(SetupApiDllName, SetLastError = true)]
        public static extern bool SetupDiCallClassInstaller(uint InstallFunction, IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport(SetupApiDllName, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiGetDeviceInstallParams(IntPtr hDevInfo, ref SP_DEVINFO_DATA DeviceInfoData, ref SP_DEVINSTALL_PARAMS DeviceInstallParams);
    }

    /// <summary>
    /// The values 0 to 6, in this order, match the DBT_DEVTYP_ codes Windows uses for the device
    /// type.
    /// </summary>
    public enum BroadcastDeviceType
    {
        DBT_DEVTYP_OEM,
        DBT_DEVTYP_DEVNODE,
        DBT_DEVTYP_VOLUME,
        DBT_DEVTYP_PORT,
        DBT_DEVTYP_NET,
        DBT_DEVTYP_DEVICEINTERFACE,
        DBT_DEVTYP_HANDLE
    }

    /// <summary>
    /// DbccSize must hold the marshaled size of this struct before it is passed as a notification
    /// filter.
    /// </summary>
    public struct BroadcastDeviceInterface
    {
        public int DbccSize;

        public BroadcastDeviceType BroadcastDeviceType;

        public int DbccReserved;

        public Guid DbccClassguid;

        public char DbccName;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DEVPROPKEY
    {
        public Guid fmtid;

        public uint pid;
    }

    public enum DeviceNotification
    {
        DEVICE_NOTIFY_WINDOW_HANDLE,
        DEVICE_NOTIFY_SERVICE_HANDLE,
        /// <summary>
        /// When combined with DEVICE_NOTIFY_WINDOW_HANDLE (0 | 4), the filter's class GUID is
        /// ignored and every interface class sends notifications.
        /// </summary>
        DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SP_CLASSINSTALL_HEADER
    {
        /// <summary>
        /// Set this to the size of the header alone, not of the enclosing SP_PROPCHANGE_PARAMS.
        /// </summary>
        public uint cbSize;

        public uint InstallFunction;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SP_DEVINFO_DATA
    {
        /// <summary>
        /// Must be set to Marshal.SizeOf of this struct before SetupDiEnumDeviceInfo, which rejects
        /// a wrong size.
        /// </summary>
        public uint cbSize;

        public Guid ClassGuid;

        public uint DevInst;

        public IntPtr Reserved;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SP_DEVINSTALL_PARAMS
    {
        /// <summary>
        /// Must also be set to the marshaled size. CharSet.Auto makes DriverPath a 260-character
        /// Unicode buffer, which the size has to reflect.
        /// </summary>
        public int cbSize;

        public int Flags;

        public int FlagsEx;

        public IntPtr hwndParent;

        public IntPtr InstallMsgHandler;

        public IntPtr InstallMsgHandlerContext;

        public IntPtr FileQueue;

        public IntPtr ClassInstallReserved;

        public int Reserved;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string DriverPath;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SP_PROPCHANGE_PARAMS
    {
        public SP_CLASSINSTALL_HEADER ClassInstallHeader;

        public uint StateChange;

        public uint Scope;

        public uint HwProfile;
    }
}
