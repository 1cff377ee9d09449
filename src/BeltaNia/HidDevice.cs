/*
 * Wraps a native HID device handle and turns native callbacks into .NET events.
 * NativeKitInitialize hands the native kit a static arrival callback, and each arrival builds a
 * new HidDevice. Its constructor registers per-instance data and removal callbacks for that
 * handle, which surface as DataReceived and DeviceRemoved. Dispose unregisters both callbacks at
 * most once.
 */
using System;
using System.Runtime.InteropServices;

namespace BeltaNia
{
    public class HidDevice : IDisposable
    {
        public delegate void WelnovoHidDeviceArrivalEventhandler(HidDevice hidDevice);

        public static event WelnovoHidDeviceArrivalEventhandler WelnovoHidDeviceArrival;
        private static void OnWelnovoHidDeviceArrival(IntPtr handle)
        {
            WelnovoHidDeviceArrival?.Invoke(new HidDevice(handle));
        }
        public IntPtr NativeHandle { get; }
        public event EventHandler DeviceRemoved;
        public event DataReceivedEventHandler DataReceived;

        /// <summary>
        /// These instance fields keep the delegates passed to native code reachable for as long as
        /// this object lives.
        /// </summary>
        private Interop.HidDeviceRemovedNotifyHandler hidDeviceRemovedNotifyHandler;
        private Interop.HidDeviceDataReceivedNotifyHandler hidDeviceDataReceivedNotifyHandler;
        /// <summary>
        /// Holding the arrival delegate in a static field keeps it from being garbage collected
        /// while the native kit holds the callback.
        /// </summary>
        private static Interop.HidDeviceArrivalNotifyHandler hidDeviceArrivalNotify = OnWelnovoHidDeviceArrival;

        public HidDevice(IntPtr handle)
        {
            // A zero handle is rejected before any native registration happens.
            if (handle == IntPtr.Zero)
            {
                throw new ArgumentNullException(nameof(handle));
            }
            NativeHandle = handle;
            hidDeviceRemovedNotifyHandler = OnDeviceRemoved;
            hidDeviceDataReceivedNotifyHandler = OnDataRecevied;
            RegisterWelnovoHidNotify(handle);
        }
        public static bool NativeKitInitialize(ApplicationType appType)
        {
            return Interop.KitInitialize((int)appType, hidDeviceArrivalNotify);
        }
        public static void NativeKitCleanup()
        {
            Interop.KitCleanup();
        }
        private void OnDeviceRemoved(IntPtr handle)
        {
            DeviceRemoved?.Invoke(this, EventArgs.Empty);
        }
        private void OnDataRecevied(IntPtr handle, IntPtr data, int dataLength)
        {
            // Copies dataLength bytes out of the native buffer into a managed array, so handlers
            // never touch the pointer. For example, dataLength 64 yields a 64-byte array.
            byte[] dataBytes = new byte[dataLength];
            Marshal.Copy(data, dataBytes, 0, dataLength);

            DataReceived?.Invoke(this, new DataReceivedEventArgs(dataBytes));
        }
        private void RegisterWelnovoHidNotify(IntPtr handle)
        {
            Interop.RegisterDeviceDataReceivedNotify(handle, hidDeviceDataReceivedNotifyHandler);
            Interop.RegisterDeviceRemovedNotify(handle, hidDeviceRemovedNotifyHandler);
        }

        #region IDisposable Support
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        protected virtual void Dispose(bool disposing)
        {
            // Both the Dispose and finalizer paths unregister the native callbacks. The flag keeps
            // a repeat call from unregistering twice.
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
