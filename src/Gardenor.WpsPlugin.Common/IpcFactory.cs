using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace Gardenor.WpsPlugin.Common
{
    /// <summary>
    /// The IPC channel between the add-in and the ink overlay: the overlay serves one
    /// CrossAppDomainObject, the add-in holds a proxy to it.
    /// </summary>
    public static class IpcFactory
    {
        private const string PortName = "Gardenor.WpsPlugin";
        private const string ObjectUri = "CrossAppDomainObject";

        /// <summary>
        /// The channel this process registered, server in the overlay, client in the add-in.
        /// </summary>
        private static IChannel ipcChannel;

        /// <summary>
        /// Overlay side: opens the port and serves the object to the add-in.
        /// </summary>
        public static void ConnectClient()
        {
            ipcChannel = new IpcServerChannel(new Hashtable { { "name", PortName + " server" }, { "portName", PortName } }, null);
            ChannelServices.RegisterChannel(ipcChannel, false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(CrossAppDomainObject), ObjectUri,
                WellKnownObjectMode.Singleton);
        }

        /// <summary>
        /// Add-in side: returns a proxy to the overlay's object. Nothing is connected until the
        /// first call, so the overlay may start later.
        /// </summary>
        public static CrossAppDomainObject ConnectServer()
        {
            ipcChannel = new IpcClientChannel(new Hashtable { { "name", PortName + " client" } }, null);
            ChannelServices.RegisterChannel(ipcChannel, false);
            return (CrossAppDomainObject)Activator.GetObject(typeof(CrossAppDomainObject),
                "ipc://" + PortName + "/" + ObjectUri);
        }

        public static void UnregisterIpcChannel()
        {
            if (ipcChannel != null)
            {
                ChannelServices.UnregisterChannel(ipcChannel);
                ipcChannel = null;
            }
        }
    }
}
