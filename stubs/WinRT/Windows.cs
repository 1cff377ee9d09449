// Stand-in for the WinRT Bluetooth API (Windows.Devices.Bluetooth, .Advertisement,
// .GenericAttributeProfile, Windows.Storage.Streams, Windows.Foundation) and the await and buffer
// support that System.Runtime.WindowsRuntime gives it, which the Windows SDK contracts package holds
// and which is not served here. Only the members the project calls are present.
//
// Advertisements and the pens come from the text file that the environment variable
// WELNOVO_BLE_INPUT names; when it is unset there are none. The file has the format of every pen
// stand-in: one item per line; blank lines and lines starting with '#' are skipped; "wait <ms>"
// pauses. An advertisement is one line
//     adv <address-hex> <rssi> <company-id-hex> <manufacturer data as hex bytes...>
// e.g. "adv A4C138000001 -60 2621 01 00 01 41 42 43 FF FF FF FF FF FF FF" is a pen with company id
// 0x2621, device type 1, change-image 0, app type 1 and the 10-byte member id "ABC" padded with FF.
// Each Start plays the file from its first line on a background thread; the watcher reports an
// advertisement only when it passes the filters (company ids, in-range signal strength).
//
// A pen that an adv line names can be connected (BluetoothLEDevice.FromBluetoothAddressAsync). The
// lines below an adv line, up to the next one, belong to that pen:
//     notify <characteristic> <hex bytes...>   the pen notifies this value of the characteristic
//                                              named by the first group of its UUID (fd5abb11
//                                              button, fd5abb13 stylus data, fd5abb19 motion,
//                                              00002a19 battery level)
//     refuse <cmd-hex>                         the pen answers that command with failure
// Connecting plays the pen's wait and notify lines on a background thread, 8 ms apart; a notify
// line waits until the notifications of its characteristic are enabled.
// The pen: the battery service (level 0x2A19, 100 at first) and the pen service fd5abb10 with the
// characteristics fd5abb11 to fd5abb19. A write stores the value, a read returns it; fd5abb14 holds
// the user custom data (the advertised member id, padded with FF to 30 bytes, at first). A command
// written to fd5abb17 ([0] length, [1] command, [2] 00, parameters) is answered there by a small
// in-memory pen (what is written is read back): [0] length, [1] reply code, [2] 01, the value read;
// a refused, unknown or short command is answered 03 <command> 00. The power-off command ends the
// connection. Each pen keeps its memory for the process, by address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public interface IAsyncOperation<TResult>
    {
        TResult GetResults();
    }

    /// <summary>
    /// The stand-in's operations have finished when they are returned.
    /// </summary>
    internal sealed class FinishedOperation<TResult> : IAsyncOperation<TResult>
    {
        private readonly TResult result;

        internal FinishedOperation(TResult result)
        {
            this.result = result;
        }

        public TResult GetResults()
        {
            return result;
        }
    }
}

namespace System
{
    /// <summary>
    /// Awaiting a WinRT operation (System.Runtime.WindowsRuntime).
    /// </summary>
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> source)
        {
            return Task.FromResult(source.GetResults()).GetAwaiter();
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    /// <summary>
    /// Byte arrays as WinRT buffers and back (System.Runtime.WindowsRuntime).
    /// </summary>
    public static class WindowsRuntimeBufferExtensions
    {
        public static IBuffer AsBuffer(this byte[] source)
        {
            return new ByteBuffer(source.ToArray());
        }

        public static byte[] ToArray(this IBuffer source)
        {
            return ((ByteBuffer)source).Bytes.ToArray();
        }
    }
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
        Active = 1,
    }

    public sealed class BluetoothLEManufacturerData
    {
        public ushort CompanyId { get; set; }

        public IBuffer Data { get; set; }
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
            foreach (string[] fields in InputFile.Lines())
            {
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
                        Data = new ByteBuffer(InputFile.Bytes(fields.Skip(4))),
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
        /// Every manufacturer data section of the filter must be present with its company id, and
        /// the signal must be in range.
        /// </summary>
        private bool Passes(BluetoothLEAdvertisementReceivedEventArgs args)
        {
            if (args.RawSignalStrengthInDBm < (SignalStrengthFilter.InRangeThresholdInDBm ?? short.MinValue))
            {
                return false;
            }
            return AdvertisementFilter.Advertisement.ManufacturerData.All(f => args.Advertisement.ManufacturerData.Any(d => d.CompanyId == f.CompanyId));
        }
    }
}

namespace Windows.Devices.Bluetooth
{
    public enum BluetoothCacheMode
    {
        Uncached = 1,
    }

    public enum BluetoothConnectionStatus
    {
        Disconnected = 0,
        Connected = 1,
    }

    /// <summary>
    /// The input file's lines split into fields, without blank and comment lines.
    /// </summary>
    internal static class InputFile
    {
        internal static IEnumerable<string[]> Lines()
        {
            string path = Environment.GetEnvironmentVariable("WELNOVO_BLE_INPUT");
            return string.IsNullOrEmpty(path) ? new string[0][] : File.ReadAllLines(path)
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(fields => fields.Length > 0 && !fields[0].StartsWith("#")).ToArray();
        }

        internal static byte[] Bytes(IEnumerable<string> hex)
        {
            return hex.Select(b => Convert.ToByte(b, 16)).ToArray();
        }
    }

    /// <summary>
    /// A pen of the input file (see the top of this file), connected by the service query.
    /// </summary>
    public sealed class BluetoothLEDevice
    {
        private static readonly Guid Command = Galdetix(0x17);
        private static readonly Guid UserCustomData = Galdetix(0x14);
        private static readonly Guid BatteryLevel = new Guid("00002a19-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// The pen's commands, each answered under its own code: code, the value it reads or (Write) stores, the value's size.
        /// </summary>
        private static readonly (byte Code, string Value, int Size, bool Write)[] Commands =
        {
            (0x05, "version", 4, false), (0x34, "type", 1, false), (0x14, "sensor", 1, false),
            (0x02, "mode", 1, true), (0x35, "buttons", 14, false), (0x36, "buttons", 14, true),
            (0x0A, "tipColor", 3, true),
            (0xF2, null, 16, false), (0xF1, null, 16, true), (0x04, "serial", 17, false),
            (0x03, "serial", 17, true), (0x39, "coefficient", 1, false), (0x38, "coefficient", 1, true),
            (0x18, "mouse", 1, true), (0x15, "charging", 1, false), (0x24, "sensorCalibrationStatus", 1, false),
            (0x22, "sensorCalibration", 12, false), (0x17, "batteryCalibration", 4, false),
            (0x08, "pressureCalibration", 4, false), (0x0E, null, 0, false), (0x0F, null, 0, false),
            (0x10, null, 0, false), (0x11, null, 0, false), (0x21, null, 0, false), (0x0C, null, 0, false),
        };

        /// <summary>
        /// Each pen's memory by address: command values by name, characteristic values by UUID.
        /// </summary>
        private static readonly Dictionary<ulong, Dictionary<string, byte[]>> memories = new Dictionary<ulong, Dictionary<string, byte[]>>();

        private readonly object lockObject = new object();
        private readonly Dictionary<string, byte[]> memory;
        private readonly List<string[]> lines;
        private readonly HashSet<byte> refused;
        private readonly List<GattDeviceService> services;
        private bool started;

        private BluetoothLEDevice(Dictionary<string, byte[]> memory, List<string[]> lines)
        {
            this.memory = memory;
            this.lines = lines;
            refused = new HashSet<byte>(lines.Where(f => f[0] == "refuse").Select(f => Convert.ToByte(f[1], 16)));
            services = new List<GattDeviceService>
            {
                new GattDeviceService(this, new Guid("0000180f-0000-1000-8000-00805f9b34fb"), new[] { BatteryLevel }),
                new GattDeviceService(this, Galdetix(0x10), Enumerable.Range(0x11, 9).Select(Galdetix)),
            };
        }

        public BluetoothConnectionStatus ConnectionStatus { get; private set; }

        public event TypedEventHandler<BluetoothLEDevice, object> ConnectionStatusChanged;

        /// <summary>
        /// Null when no adv line of the input file has this address.
        /// </summary>
        public static IAsyncOperation<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress)
        {
            List<string[]> lines = new List<string[]>();
            byte[] memberId = null;
            ulong? pen = null;
            foreach (string[] fields in InputFile.Lines())
            {
                if (fields[0] == "adv")
                {
                    pen = Convert.ToUInt64(fields[1], 16);
                    memberId = pen == bluetoothAddress && memberId == null ? InputFile.Bytes(fields.Skip(7).Take(10)) : memberId;
                }
                else if (pen == bluetoothAddress)
                {
                    lines.Add(fields);
                }
            }
            if (memberId == null)
            {
                return new FinishedOperation<BluetoothLEDevice>(null);
            }
            lock (memories)
            {
                if (!memories.ContainsKey(bluetoothAddress))
                {
                    byte[] userCustomData = Enumerable.Repeat((byte)0xFF, 30).ToArray();
                    memberId.CopyTo(userCustomData, 0);
                    memories[bluetoothAddress] = new Dictionary<string, byte[]>
                    {
                        ["version"] = new byte[] { 1, 0, 1, 0 },
                        ["type"] = new byte[] { 1 },
                        ["sensor"] = new byte[] { 0x6A },
                        ["coefficient"] = new byte[] { 9 },
                        ["mode"] = new byte[] { 1 },
                        ["buttons"] = new byte[] { 0x3A }.Concat(new byte[13]).ToArray(),
                        ["sector1"] = Enumerable.Repeat((byte)0xFF, 16).ToArray(),
                        ["sector2"] = Enumerable.Repeat((byte)0xFF, 16).ToArray(),
                        [BatteryLevel.ToString()] = new byte[] { 100 },
                        [UserCustomData.ToString()] = userCustomData,
                    };
                }
                return new FinishedOperation<BluetoothLEDevice>(new BluetoothLEDevice(memories[bluetoothAddress], lines));
            }
        }

        /// <summary>
        /// The first query connects the pen and starts the playback of its lines.
        /// </summary>
        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesAsync()
        {
            bool connecting;
            lock (lockObject)
            {
                connecting = !started;
                started = true;
                ConnectionStatus = connecting ? BluetoothConnectionStatus.Connected : ConnectionStatus;
            }
            if (connecting)
            {
                ConnectionStatusChanged?.Invoke(this, null);
                new Thread(Play) { IsBackground = true }.Start();
            }
            return new FinishedOperation<GattDeviceServicesResult>(new GattDeviceServicesResult(Status, services));
        }

        internal GattCommunicationStatus Status
        {
            get
            {
                return ConnectionStatus == BluetoothConnectionStatus.Connected ? GattCommunicationStatus.Success : GattCommunicationStatus.Unreachable;
            }
        }

        internal GattReadResult Read(GattCharacteristic characteristic)
        {
            lock (lockObject)
            {
                return new GattReadResult(Status, Status == GattCommunicationStatus.Success ? new ByteBuffer(Value(characteristic.Uuid.ToString(), 0)) : null);
            }
        }

        internal GattCommunicationStatus Write(GattCharacteristic characteristic, byte[] value)
        {
            bool powerOff;
            lock (lockObject)
            {
                if (Status != GattCommunicationStatus.Success)
                {
                    return Status;
                }
                value = characteristic.Uuid == Command ? Answer(value) : value;
                memory[characteristic.Uuid.ToString()] = value;
                // The pen goes away once it has acknowledged the power-off.
                powerOff = characteristic.Uuid == Command && value[1] == 0x0C && value[2] == 1;
                if (powerOff)
                {
                    ConnectionStatus = BluetoothConnectionStatus.Disconnected;
                    Monitor.PulseAll(lockObject);
                }
            }
            if (powerOff)
            {
                ConnectionStatusChanged?.Invoke(this, null);
            }
            return GattCommunicationStatus.Success;
        }

        internal GattCommunicationStatus Configure(GattCharacteristic characteristic, bool notifying)
        {
            lock (lockObject)
            {
                characteristic.Notifying = notifying && Status == GattCommunicationStatus.Success;
                Monitor.PulseAll(lockObject);
                return Status;
            }
        }

        private static Guid Galdetix(int number)
        {
            return new Guid($"fd5abb{number:x2}-3935-11e3-82a6-0002a5d5c51b");
        }

        private byte[] Value(string name, int size)
        {
            byte[] value;
            return memory.TryGetValue(name, out value) ? value : new byte[size];
        }

        /// <summary>
        /// The pen's answer to one command (see the top of this file).
        /// </summary>
        private byte[] Answer(byte[] command)
        {
            byte code = command.Length > 1 ? command[1] : (byte)0;
            byte[] parameters = command.Skip(3).ToArray();
            bool known = Commands.Any(x => x.Code == code);
            var c = Commands.FirstOrDefault(x => x.Code == code);
            string name = c.Value;
            if (code == 0xF1 || code == 0xF2)
            {
                // Custom-data sectors go out 1-based, the sector number before the data.
                name = parameters.Length > 0 && (parameters[0] == 1 || parameters[0] == 2) ? "sector" + parameters[0] : null;
                parameters = parameters.Skip(1).ToArray();
            }
            if (!known || refused.Contains(code) || (c.Size > 0 && name == null) || (c.Write && parameters.Length < c.Size))
            {
                return new byte[] { 3, code, 0 };
            }
            byte[] data = new byte[0];
            if (c.Write)
            {
                memory[name] = parameters.Take(c.Size).ToArray();
            }
            else if (name != null)
            {
                data = Value(name, c.Size);
            }
            return new byte[] { (byte)(3 + data.Length), code, 1 }.Concat(data).ToArray();
        }

        private void Play()
        {
            foreach (string[] fields in lines.Where(f => f[0] == "wait" || f[0] == "notify"))
            {
                if (fields[0] == "wait")
                {
                    Thread.Sleep(int.Parse(fields[1]));
                    continue;
                }
                GattCharacteristic characteristic = services.SelectMany(s => s.Characteristics)
                    .FirstOrDefault(x => x.Uuid.ToString().StartsWith(fields[1], StringComparison.OrdinalIgnoreCase));
                if (characteristic == null)
                {
                    continue;
                }
                byte[] value = InputFile.Bytes(fields.Skip(2));
                lock (lockObject)
                {
                    while (Status == GattCommunicationStatus.Success && !characteristic.Notifying)
                    {
                        Monitor.Wait(lockObject);
                    }
                    if (Status != GattCommunicationStatus.Success)
                    {
                        return;
                    }
                    memory[characteristic.Uuid.ToString()] = value;
                }
                characteristic.Notify(value);
                Thread.Sleep(8);
            }
        }
    }
}

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    public enum GattCommunicationStatus
    {
        Success = 0,
        Unreachable = 1,
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue
    {
        None = 0,
        Notify = 1,
    }

    public sealed class GattDeviceServicesResult
    {
        internal GattDeviceServicesResult(GattCommunicationStatus status, IReadOnlyList<GattDeviceService> services)
        {
            Status = status;
            Services = services;
        }

        public GattCommunicationStatus Status { get; }

        public IReadOnlyList<GattDeviceService> Services { get; }
    }

    public sealed class GattCharacteristicsResult
    {
        internal GattCharacteristicsResult(GattCommunicationStatus status, IReadOnlyList<GattCharacteristic> characteristics)
        {
            Status = status;
            Characteristics = characteristics;
        }

        public GattCommunicationStatus Status { get; }

        public IReadOnlyList<GattCharacteristic> Characteristics { get; }
    }

    public sealed class GattReadResult
    {
        internal GattReadResult(GattCommunicationStatus status, IBuffer value)
        {
            Status = status;
            Value = value;
        }

        public GattCommunicationStatus Status { get; }

        public IBuffer Value { get; }
    }

    public sealed class GattValueChangedEventArgs
    {
        public IBuffer CharacteristicValue { get; internal set; }
    }

    public sealed class GattDeviceService
    {
        private readonly BluetoothLEDevice device;

        internal GattDeviceService(BluetoothLEDevice device, Guid uuid, IEnumerable<Guid> characteristics)
        {
            this.device = device;
            Uuid = uuid;
            Characteristics = characteristics.Select(c => new GattCharacteristic(device, c)).ToList();
        }

        public Guid Uuid { get; }

        internal IReadOnlyList<GattCharacteristic> Characteristics { get; }

        public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsAsync()
        {
            return new FinishedOperation<GattCharacteristicsResult>(new GattCharacteristicsResult(device.Status, Characteristics));
        }
    }

    public sealed class GattCharacteristic
    {
        private readonly BluetoothLEDevice device;

        internal GattCharacteristic(BluetoothLEDevice device, Guid uuid)
        {
            this.device = device;
            Uuid = uuid;
        }

        public Guid Uuid { get; }

        internal bool Notifying { get; set; }

        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        public IAsyncOperation<GattReadResult> ReadValueAsync(BluetoothCacheMode cacheMode)
        {
            return new FinishedOperation<GattReadResult>(device.Read(this));
        }

        public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(IBuffer value)
        {
            return new FinishedOperation<GattCommunicationStatus>(device.Write(this, ((ByteBuffer)value).Bytes.ToArray()));
        }

        public IAsyncOperation<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
        {
            return new FinishedOperation<GattCommunicationStatus>(device.Configure(this, clientCharacteristicConfigurationDescriptorValue != GattClientCharacteristicConfigurationDescriptorValue.None));
        }

        internal void Notify(byte[] value)
        {
            ValueChanged?.Invoke(this, new GattValueChangedEventArgs { CharacteristicValue = new ByteBuffer(value.ToArray()) });
        }
    }
}
