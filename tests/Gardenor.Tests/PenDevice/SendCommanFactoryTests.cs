using System;
using System.Threading;
using System.Threading.Tasks;
using Gardenor.Welnovo;
using Xunit;

namespace Gardenor.Tests.PenDevice
{
    /// <summary>
    /// Vendor commands through the receiver (005's WelnovoHidKit, the stand-in of
    /// stubs/WelnovoHidKit, whose pen answers from memory).
    /// </summary>
    public class SendCommanFactoryTests
    {
        [Fact]
        public async Task SensorReplyIsRecognised()
        {
            try
            {
                await ConnectAsync();
                Assert.True(await SendCommanFactory.GetSensorAsync(HidPenDeviceWatcher.HidDevicesList[address]));
            }
            finally
            {
                watcher.Stop();
            }
        }

        [Fact]
        public async Task SerialNumbersWithBytesBelow0x10ReadBackAsWritten()
        {
            const string serialNumber = "SN\u0005\u000A7";
            try
            {
                var pen = await ConnectAsync();
                Assert.True(await pen.SetDongleSerialNumberAsync(serialNumber));
                Assert.Equal(serialNumber, (await pen.GetDongleSerialNumberAsync()).TrimEnd('\0'));
                Assert.True(await SendCommanFactory.SetPenSerialNumberAsync(HidPenDeviceWatcher.HidDevicesList[address], serialNumber));
                Assert.Equal(serialNumber, (await pen.ReadPenSerialNumberAsync()).TrimEnd('\0'));
            }
            finally
            {
                watcher.Stop();
            }
        }

        /// <summary>
        /// One watcher, as in the program: the receivers it finds are process-wide.
        /// </summary>
        private static readonly HidPenDeviceWatcher watcher = new HidPenDeviceWatcher();
        private static ulong address;

        private static async Task<HidPenDevice> ConnectAsync()
        {
            Volatile.Write(ref address, 0UL);
            watcher.ReceivedPenEvent += (sender, args) => Volatile.Write(ref address, args.Address);
            watcher.Start(ApplicationTypes.HID);
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref address) != 0, 5000));
            var pen = new HidPenDevice();
            Assert.True(await pen.ConnectAsync(address));
            return pen;
        }
    }
}
