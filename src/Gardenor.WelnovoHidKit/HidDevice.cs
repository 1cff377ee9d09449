/*
 * Wraps a native HID kit. Static initialization registers one arrival callback, and each device
 * the native side reports becomes a new HidDevice raised through the static arrival event. Each
 * instance reads its device path, then registers its own removal and data callbacks against the
 * native handle. Incoming data is copied into managed arrays before DataReceived fires. Removal
 * raises DeviceRemoved and then disposes, which unregisters both callbacks; vendor command methods
 * pass the handle straight through.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Gardenor.WelnovoHidKit
{
    public class HidDevice : IDisposable
    {
        // Event handlers

        public delegate void WelnovoHidDeviceArrivalEventHandler(HidDevice hidDevice);


        // Native callback

        private static readonly Interop.EVT_WELNOVO_HIDDEVICE_ARRIVAL_NOTIFY _OnWelnovoHidDeviceArrival = OnWelnovoHidDeviceArrival;

        /// <summary>
        /// Held in instance fields so each delegate stays reachable for as long as the instance
        /// that registered it.
        /// </summary>
        private readonly Interop.EVT_WELNOVO_HIDDEVICE_REMOVED_NOTIFY _OnDeviceRemoved;
        private readonly Interop.EVT_WELNOVO_HIDDEVICE_DATARECEIVED_NOTIFY _OnDataReceived;


        // Events

        public static event WelnovoHidDeviceArrivalEventHandler WelnovoHidDeviceArrival;


        public event EventHandler DeviceRemoved;
        public event DataReceivedEventHandler DataReceived;


        // Static methods

        private static void OnWelnovoHidDeviceArrival(IntPtr handle)
        {
            // Every arrival builds a fresh wrapper, which registers its callbacks in the
            // constructor whether or not any handler is subscribed.
            WelnovoHidDeviceArrival?.Invoke(new HidDevice(handle));
        }

        public static bool NativeKitInitialize(ApplicationType appType)
        {
            // The static field is passed rather than a new delegate, so the registered callback
            // stays reachable for the process lifetime.
            return Interop.KitInitialize((int)appType, _OnWelnovoHidDeviceArrival);
        }

        public static void NativeKitCleanup()
        {
            Interop.KitCleanup();
        }


        // Public members

        public IntPtr NativeHandle { get; private set; }

        public string NativeHidDevicePath { get; }


        public bool EnableHidRawData(RawDataType rawDataType, bool enabled)
        {
            return Interop.EnableHidRawData(NativeHandle, rawDataType, enabled);
        }

        public bool SendVendorCommand(byte[] data, int retryCnt, int delay)
        {
            // The length comes from the array itself, so a null array throws before the native
            // call is made.
            return Interop.SendVendorCommand(NativeHandle, data, data.Length, retryCnt, delay);
        }

        public bool SetVendorCommand(byte[] data)
        {
            return Interop.SetVendorCommand(NativeHandle, data, data.Length);
        }

        public bool GetVendorCommand(byte[] data)
        {
            return Interop.GetVendorCommand(NativeHandle, data, data.Length);
        }


        // Private members

        private HidDevice(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                throw new ArgumentNullException(nameof(handle));

            // Both delegates must exist before AssignNativeWelnovoHidDevice registers them.
            _OnDeviceRemoved        = OnDeviceRemoved;
            _OnDataReceived         = OnDataReceived;

            // Capacity 256 is passed as the buffer size, limiting how many characters the native
            // call can write.
            var sb = new StringBuilder(256);
            Interop.GetHidDevicePath(handle, sb, sb.Capacity);
            NativeHidDevicePath = sb.ToString();

            // NativeHandle is set only after both registrations, so it stays zero until then.
            AssignNativeWelnovoHidDevice(handle);
        }

        private void OnDeviceRemoved(IntPtr handle)
        {
            // Subscribers run before Dispose unregisters the callbacks, so they can still use this
            // instance.
            DeviceRemoved?.Invoke(this, EventArgs.Empty);
            Dispose();
        }

        private void OnDataReceived(IntPtr handle, IntPtr data, int length)
        {
            // The bytes are copied into a managed array so handlers never hold the native pointer;
            // a length of 0 yields an empty array.
            var dataBytes = new byte[length];
            Marshal.Copy(data, dataBytes, 0, length);
            DataReceived?.Invoke(this, new DataReceivedEventArgs(dataBytes));
        }

        private void AssignNativeWelnovoHidDevice(IntPtr handle)
        {
            Interop.RegisterDeviceRemovedNotify(handle, _OnDeviceRemoved);
            Interop.RegisterDeviceDataReceivedNotify(handle, _OnDataReceived);

            NativeHandle = handle;
        }

        public override string ToString() => NativeHidDevicePath;

        /// <summary>
        /// The hash comes from the device path, but Equals is not overridden, so equality stays by
        /// reference.
        /// </summary>
        public override int GetHashCode() => ToString().GetHashCode();


        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeat calls a no-op, such as a user Dispose after removal already
            // disposed.
            if (!disposedValue)
            {
                Interop.UnregisterDeviceRemovedNotify(NativeHandle);
                Interop.UnregisterDeviceDataReceivedNotify(NativeHandle);

                disposedValue = true;
            }
        }

        ~HidDevice()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
