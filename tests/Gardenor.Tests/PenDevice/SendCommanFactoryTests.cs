/*
 * Sends vendor commands to a receiver whose pen answers from memory. Each test gets the receiver
 * through Receiver.Arrive and then talks to it either through HidPenDevice or through
 * SendCommanFactory, using the entry that HidPenDeviceWatcher.HidDevicesList keeps under the
 * arrival's address. Every test ends the watch with Receiver.Stop in finally, even when an
 * assertion fails.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Gardenor.Welnovo;
using Xunit;

namespace Gardenor.Tests.PenDevice
{
    /// <summary>
    /// Vendor commands through the receiver (Gardenor.WelnovoHidKit, the stand-in of
    /// stubs/WelnovoHidKit, whose pen answers from memory).
    /// </summary>
    public class SendCommanFactoryTests
    {
        [Fact]
        public async Task DongleSerialNumberWithBytesBelow0x10ReadsBackAsWritten()
        {
            // The serial holds U+0005 and U+000A. The reply may carry trailing NUL padding, which
            // TrimEnd('\0') removes before the comparison.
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

        [Fact]
        public async Task NibLightColorIsSetAndReadWithItsOwnCommandsAndAPenNotChargingSaysSo()
        {
            var commands = Path.GetTempFileName();
            // This is set before Arrive, so every command of this test goes to the fresh, empty
            // temp file. The exact two-line check below relies on that.
            Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_LOG", commands);
            try
            {
                var receiver = HidPenDeviceWatcher.HidDevicesList[Receiver.Arrive().Address];
                Assert.True(await SendCommanFactory.SetNibLightColorAsync(receiver, Color.FromArgb(1, 2, 3)));
                Assert.Equal(Color.FromArgb(1, 2, 3), await SendCommanFactory.GetNibLightColorAsync(receiver));
                // The log has one line per command, in the order sent: the set, then the get. The
                // charge query runs after the file is read, so it is not checked.
                Assert.Equal(new[] { "06 C3 00 01 02 03", "03 83 00" }, File.ReadAllLines(commands));
                Assert.False(await SendCommanFactory.GetChargeInStatusAsync(receiver));
            }
            finally
            {
                Receiver.Stop();
                Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_LOG", null);
                File.Delete(commands);
            }
        }

        [Fact]
        public async Task CommandsSentAtOnceEachGetTheirOwnReply()
        {
            try
            {
                var receiver = HidPenDeviceWatcher.HidDevicesList[Receiver.Arrive().Address];
                // Task.WhenAll keeps results in index order, so each of the 200 overlapping calls
                // must get its own reply. Even indexes expect battery 100 and odd indexes the user
                // ID, so a crossed reply fails the comparison.
                var replies = await Task.WhenAll(Enumerable.Range(0, 200).Select(async i => i % 2 == 0
                    ? (await SendCommanFactory.GetBatteryAsync(receiver)).ToString()
                    : await SendCommanFactory.GetUserIdAsync(receiver)));
                Assert.Equal(Enumerable.Range(0, 200).Select(i => i % 2 == 0 ? "100" : "PEN-0001"), replies);
            }
            finally
            {
                Receiver.Stop();
            }
        }
    }
}
