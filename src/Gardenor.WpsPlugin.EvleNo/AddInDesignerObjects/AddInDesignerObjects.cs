/*
 * Declares the COM extensibility interface that a host calls on a loaded add-in, together with the
 * connect and disconnect mode enums it passes in. The host calls OnConnection when it loads the
 * add-in and OnDisconnection when it unloads it. In between, it calls the other three members as
 * its own state changes. Each DispId binds a member to the host's dispatch slot. Both interfaces
 * carry TypeIdentifier with the same Guid, so the runtime treats these local declarations as
 * equivalent to the host's own type.
 */
namespace AddInDesignerObjects
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744"), TypeIdentifier]
    public interface _IDTExtensibility2
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void OnConnection([MarshalAs(UnmanagedType.IDispatch), In] object Application, [In] ext_ConnectMode ConnectMode, [MarshalAs(UnmanagedType.IDispatch), In] object AddInInst, [In] ref Array custom);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void OnDisconnection([In] ext_DisconnectMode RemoveMode, [In] ref Array custom);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void OnAddInsUpdate([In] ref Array custom);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void OnStartupComplete([In] ref Array custom);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void OnBeginShutdown([In] ref Array custom);
    }

    /// <summary>
    /// The name an add-in implements; the same interface as _IDTExtensibility2.
    /// </summary>
    [ComImport, Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744"), TypeIdentifier]
    public interface IDTExtensibility2 : _IDTExtensibility2
    {
    }

    /// <summary>
    /// The values are explicit and not in declaration order, so each name keeps the number the host
    /// sends.
    /// </summary>
    public enum ext_ConnectMode
    {
        ext_cm_AfterStartup = 0,
        ext_cm_CommandLine = 3,
        ext_cm_External = 2,
        ext_cm_Startup = 1
    }

    /// <summary>
    /// The values are implicit, which makes ext_dm_HostShutdown 0 and ext_dm_UserClosed 1.
    /// </summary>
    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown,
        ext_dm_UserClosed
    }
}
