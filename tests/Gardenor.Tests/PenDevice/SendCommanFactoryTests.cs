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
                Receiver.Stop();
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
                Receiver.Stop();
            }
        }

        private static ulong address;

        private static async Task<HidPenDevice> ConnectAsync()
        {
            address = Receiver.Arrive().Address;
            var pen = new HidPenDevice();
            Assert.True(await pen.ConnectAsync(address));
            return pen;
        }
    }
}
