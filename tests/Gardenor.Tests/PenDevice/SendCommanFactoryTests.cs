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
        public async Task DongleSerialNumberWithBytesBelow0x10ReadsBackAsWritten()
        {
            const string serialNumber = "SN\u0005\u000A7";
            try
            {
                var pen = new HidPenDevice();
                Assert.True(await pen.ConnectAsync(Receiver.Arrive().Address));
                Assert.True(await pen.SetDongleSerialNumberAsync(serialNumber));
                Assert.Equal(serialNumber, (await pen.GetDongleSerialNumberAsync()).TrimEnd('\0'));
            }
            finally
            {
                Receiver.Stop();
            }
        }
    }
}
