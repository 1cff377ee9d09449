using System;
using System.Text;
using System.Runtime.InteropServices.WindowsRuntime;

using ctypes = System.Runtime.InteropServices.ComTypes;

using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;

using Gardenor.Welnovo.Data;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// BLE Pen device watcher
    /// </summary>
    public class BlePenDeviceWatcher : PenDeviceWatcher
    {
        /// <summary>
        /// Detects the ble devices
        /// </summary>
        BluetoothLEAdvertisementWatcher bluetoothLEAdvertisementWatcher = null;

        /// <summary>
        /// Set by Start and cleared by Stop; the Stopped handler restarts scanning only while this
        /// is true, so a deliberate Stop is not undone.
        /// </summary>
        private bool startWatcher = false;

        public BlePenDeviceWatcher()
        {
            // The watcher exists from construction, so Start and Stop only find it null if
            // initialization failed.
            InitializeBleAdvertisementWatcher();
        }

        private void InitializeBleAdvertisementWatcher()
        {
            bluetoothLEAdvertisementWatcher = new BluetoothLEAdvertisementWatcher();

            BluetoothLEManufacturerData manufacturerData = new BluetoothLEManufacturerData();
            // Only advertisements carrying manufacturer data with this company id pass the filter;
            // Received still checks that the entry is present.
            manufacturerData.CompanyId = WelnovoPenInformation.CompanyId;
            bluetoothLEAdvertisementWatcher.AdvertisementFilter.Advertisement.ManufacturerData.Add(manufacturerData);

            // Devices become in range at -90 dBm or stronger and count as out of range below -95
            // dBm after the 2000 ms timeout; the 5 dB gap keeps borderline signals from flapping.
            bluetoothLEAdvertisementWatcher.SignalStrengthFilter.InRangeThresholdInDBm = -90;

            bluetoothLEAdvertisementWatcher.SignalStrengthFilter.OutOfRangeThresholdInDBm = -95;

            bluetoothLEAdvertisementWatcher.SignalStrengthFilter.OutOfRangeTimeout = TimeSpan.FromMilliseconds(2000);

            // Active scanning also requests scan responses, so a pen's full advertisement can
            // arrive.
            bluetoothLEAdvertisementWatcher.ScanningMode = BluetoothLEScanningMode.Active;

            // Event handlers
            bluetoothLEAdvertisementWatcher.Received += BluetoothLEAdvertisementWatcher_Received;
            bluetoothLEAdvertisementWatcher.Stopped += BluetoothLEAdvertisementWatcher_Stopped;
        }

        private void BluetoothLEAdvertisementWatcher_Stopped(BluetoothLEAdvertisementWatcher sender, BluetoothLEAdvertisementWatcherStoppedEventArgs args)
        {
            // We have stopped watching.  We could have stopped due to an error (ex: Bluetooth radio is off)
            if (startWatcher)
            {
                System.Diagnostics.Debug.WriteLine($"BluetoothLEAdvertisementWatcher stopped - restart.");
                // Waits briefly before restarting; this blocks the thread raising the Stopped
                // event for 300 ms, and a Stop called meanwhile keeps the watcher stopped.
                System.Threading.Thread.Sleep(300);
                if (startWatcher)
                {
                    bluetoothLEAdvertisementWatcher.Start();
                }
            }
        }

        private void BluetoothLEAdvertisementWatcher_Received(BluetoothLEAdvertisementWatcher sender, BluetoothLEAdvertisementReceivedEventArgs args)
        {
            if (args.Advertisement != null && args.Advertisement.ManufacturerData != null && args.Advertisement.ManufacturerData.Count > 0 )
            {
                string userId = string.Empty;

                // Only the first manufacturer data entry is read.
                Windows.Storage.Streams.DataReader dataReader = Windows.Storage.Streams.DataReader.FromBuffer(args.Advertisement.ManufacturerData[0].Data);

                // We can just byte read the data instead of having to parse the buffer
                try
                {
                    // The payload is three single-byte fields followed by UserIDLength bytes of
                    // member id; a shorter payload makes a read throw, and the advertisement is
                    // passed over.
                    dataReader.ByteOrder = Windows.Storage.Streams.ByteOrder.LittleEndian;
                    // // ReadByte - device type
                    dataReader.ReadByte();
                    // // ReadByte - changeImage
                    dataReader.ReadByte();
                    // // ReadByte - appType
                    dataReader.ReadByte();
                    // // Member id
                    byte[] memberId = new byte[WelnovoPenInformation.UserIDLength];
                    dataReader.ReadBytes(memberId);
                    userId = GetUserID(memberId);
                    
                    receivedPenEvent?.Invoke(this, new ReceivedPenEventArgs(args.BluetoothAddress, userId, args.RawSignalStrengthInDBm, RawDataTypes.BLE));

                }
                catch (Exception)
                {
                    // Not a pen's advertisement; thrown from this handler it would end the process.
                }
            }
        }

        /// <summary>
        /// Trailing 0xFF bytes are padding. With bytes 41 42 00 FF FF, the FF bytes are dropped,
        /// "AB\0" is decoded and the split returns "AB".
        /// </summary>
        internal static string GetUserID(byte[] id)
        {
            int idlength = id.Length - 1;
            for (int i = idlength; i >= 0; i--)
            {
                if (id[i] != 0xFF)
                    break;
                idlength--;
            }

            string ret = string.Empty;
            // If every byte is 0xFF, idlength ends at -1 and the result is an empty string.
            if (idlength >= 0)
            {
                ret = Encoding.UTF8.GetString(id, 0, idlength + 1);
            }

            // Text after the first NUL is discarded, so a NUL inside the id also truncates it.
            return ret.Split('\0')[0];
        }

        /// <summary>
        /// Starts the ble watch.
        /// </summary>
        /// <param name="applicationType"></param>
        public override void Start(ApplicationTypes applicationType)
        {
            if (bluetoothLEAdvertisementWatcher == null)
                return;

            startWatcher = true;
            bluetoothLEAdvertisementWatcher.Start();
        }

        /// <summary>
        /// Stops the ble watch.
        /// </summary>
        public override void Stop()
        {
            if (bluetoothLEAdvertisementWatcher == null)
                return;

            startWatcher = false;
            bluetoothLEAdvertisementWatcher.Stop();
        }
    }
}
