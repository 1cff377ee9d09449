// Stand-in for the WinRT Bluetooth API (Windows.Devices.Bluetooth, .Advertisement,
// Windows.Storage.Streams, Windows.Foundation), which the Windows SDK contracts package holds and
// which is not served here. Only the members the project calls are present.
//
// Advertisements come from the text file that the environment variable WELNOVO_BLE_INPUT names;
// when it is unset there are none. The file has the format of every pen stand-in: one item per
// line; blank lines and lines starting with '#' are skipped; "wait <ms>" pauses; any other line is
// one message as hex bytes separated by spaces (the pen's replies and notifications, for the
// Bluetooth pen; the watcher skips them). An advertisement is one line
//     adv <address-hex> <rssi> <company-id-hex> <manufacturer data as hex bytes...>
// e.g. "adv A4C138000001 -60 2621 01 00 01 41 42 43 FF FF FF FF FF FF FF" is a pen with company id
// 0x2621, device type 1, change-image 0, app type 1 and the 10-byte member id "ABC" padded with FF.
// Each Start plays the file from its first line on a background thread; the watcher reports an
// advertisement only when it passes the filters (company ids, in-range signal strength).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
    }

    /// <summary>
    /// The bytes of a manufacturer data section.
    /// </summary>
    internal sealed class ByteBuffer : IBuffer
    {
        internal readonly byte[] Bytes;

        internal ByteBuffer(byte[] bytes)
        {
            Bytes = bytes;
        }
    }

    public enum ByteOrder
    {
        LittleEndian = 0,
        BigEndian = 1,
    }

    public sealed class DataReader
    {
        private readonly byte[] bytes;
        private int position;

        private DataReader(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public ByteOrder ByteOrder { get; set; }

        public static DataReader FromBuffer(IBuffer buffer)
        {
            return new DataReader(((ByteBuffer)buffer).Bytes);
        }

        /// <summary>
        /// Reading past the end throws, as the real reader does.
        /// </summary>
        public byte ReadByte()
        {
            if (position >= bytes.Length)
            {
                throw new InvalidOperationException("The buffer has no more data.");
            }
            return bytes[position++];
        }

        public void ReadBytes(byte[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = ReadByte();
            }
        }
    }
}

namespace Windows.Devices.Bluetooth
{
    public sealed class BluetoothSignalStrengthFilter
    {
        /// <summary>
        /// Advertisements weaker than this are not reported.
        /// </summary>
        public short? InRangeThresholdInDBm { get; set; }

        public short? OutOfRangeThresholdInDBm { get; set; }

        public TimeSpan? OutOfRangeTimeout { get; set; }
    }
}

namespace Windows.Devices.Bluetooth.Advertisement
{
    public enum BluetoothLEScanningMode
    {
        Passive = 0,
        Active = 1,
    }

    public sealed class BluetoothLEManufacturerData
    {
        public ushort CompanyId { get; set; }

        public IBuffer Data { get; set; } = new ByteBuffer(new byte[0]);
    }

    public sealed class BluetoothLEAdvertisement
    {
        public IList<BluetoothLEManufacturerData> ManufacturerData { get; } = new List<BluetoothLEManufacturerData>();
    }

    public sealed class BluetoothLEAdvertisementFilter
    {
        public BluetoothLEAdvertisement Advertisement { get; } = new BluetoothLEAdvertisement();
    }

    public sealed class BluetoothLEAdvertisementReceivedEventArgs
    {
        public BluetoothLEAdvertisement Advertisement { get; internal set; }

        public ulong BluetoothAddress { get; internal set; }

        public short RawSignalStrengthInDBm { get; internal set; }
    }

    public sealed class BluetoothLEAdvertisementWatcherStoppedEventArgs
    {
    }

    public sealed class BluetoothLEAdvertisementWatcher
    {
        private readonly object lockObject = new object();

        /// <summary>
        /// Set to end the running playback; null while stopped.
        /// </summary>
        private ManualResetEvent stopEvent;

        public BluetoothLEAdvertisementFilter AdvertisementFilter { get; } = new BluetoothLEAdvertisementFilter();

        public Windows.Devices.Bluetooth.BluetoothSignalStrengthFilter SignalStrengthFilter { get; } = new Windows.Devices.Bluetooth.BluetoothSignalStrengthFilter();

        public BluetoothLEScanningMode ScanningMode { get; set; }

        public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;

        public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementWatcherStoppedEventArgs> Stopped;

        public void Start()
        {
            lock (lockObject)
            {
                if (stopEvent != null)
                {
                    return;
                }
                stopEvent = new ManualResetEvent(false);
                new Thread(Play) { IsBackground = true }.Start(stopEvent);
            }
        }

        public void Stop()
        {
            lock (lockObject)
            {
                if (stopEvent == null)
                {
                    return;
                }
                stopEvent.Set();
                stopEvent = null;
            }
            Stopped?.Invoke(this, new BluetoothLEAdvertisementWatcherStoppedEventArgs());
        }

        private void Play(object state)
        {
            ManualResetEvent stop = (ManualResetEvent)state;
            string path = Environment.GetEnvironmentVariable("WELNOVO_BLE_INPUT");
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0 || fields[0].StartsWith("#"))
                {
                    continue;
                }
                if (fields[0] == "wait")
                {
                    if (stop.WaitOne(int.Parse(fields[1])))
                    {
                        return;
                    }
                }
                else if (fields[0] == "adv")
                {
                    if (stop.WaitOne(0))
                    {
                        return;
                    }
                    BluetoothLEManufacturerData data = new BluetoothLEManufacturerData
                    {
                        CompanyId = Convert.ToUInt16(fields[3], 16),
                        Data = new ByteBuffer(fields.Skip(4).Select(b => Convert.ToByte(b, 16)).ToArray()),
                    };
                    BluetoothLEAdvertisementReceivedEventArgs args = new BluetoothLEAdvertisementReceivedEventArgs
                    {
                        Advertisement = new BluetoothLEAdvertisement(),
                        BluetoothAddress = Convert.ToUInt64(fields[1], 16),
                        RawSignalStrengthInDBm = short.Parse(fields[2]),
                    };
                    args.Advertisement.ManufacturerData.Add(data);
                    if (Passes(args))
                    {
                        Received?.Invoke(this, args);
                    }
                }
            }
        }

        /// <summary>
        /// Every manufacturer data section of the filter must be present with its company id and
        /// data prefix, and the signal must be in range.
        /// </summary>
        private bool Passes(BluetoothLEAdvertisementReceivedEventArgs args)
        {
            if (args.RawSignalStrengthInDBm < (SignalStrengthFilter.InRangeThresholdInDBm ?? short.MinValue))
            {
                return false;
            }
            return AdvertisementFilter.Advertisement.ManufacturerData.All(f => args.Advertisement.ManufacturerData.Any(d =>
                d.CompanyId == f.CompanyId && ((ByteBuffer)d.Data).Bytes.Take(((ByteBuffer)f.Data).Bytes.Length).SequenceEqual(((ByteBuffer)f.Data).Bytes)));
        }
    }
}
