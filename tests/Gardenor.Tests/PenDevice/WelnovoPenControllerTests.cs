/*
 * Tests the receiver pen through WelnovoPenController and WelnovoPen, checking both the events the
 * pen raises and two files. One file logs the vendor commands the receiver took and the other the
 * reports given to the driver. The constructor points both environment variables at fresh temp
 * files before any test calls Receiver.Arrive. Dispose stops the watch, clears the variables and
 * deletes the files, so tests other than the connect test leave stopping to it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Gardenor.Welnovo;
using Xunit;

namespace Gardenor.Tests.PenDevice
{
    /// <summary>
    /// The receiver pen through WelnovoPenController and WelnovoPen as the SDK drives them, over
    /// the receiver kit's stand-in (its commands logged) and the driver's (its reports written).
    /// </summary>
    public class WelnovoPenControllerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty files, with
        /// one line per command or report.
        /// </summary>
        private readonly string commands = Path.GetTempFileName();
        private readonly string driver = Path.GetTempFileName();

        public WelnovoPenControllerTests()
        {
            Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_LOG", commands);
            Environment.SetEnvironmentVariable("KGVPENAPI_OUTPUT", driver);
        }

        public void Dispose()
        {
            // Stop comes first so that the watch has ended before the files go. It also runs after
            // the connect test, which has already stopped the watch itself.
            Receiver.Stop();
            Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_LOG", null);
            Environment.SetEnvironmentVariable("KGVPENAPI_OUTPUT", null);
            File.Delete(commands);
            File.Delete(driver);
        }

        private static async Task<WelnovoPen> ConnectAsync(params string[] input)
        {
            var pen = WelnovoPenController.Default.CreateWelnovoPen(Receiver.Arrive(input));
            Assert.True(await pen.ConnectAsync());
            return pen;
        }

        [Fact]
        public async Task ConnectTurnsTheReceiversMouseAndKeyboardOffAndStopTurnsThemOn()
        {
            var arrival = Receiver.Arrive();
            Assert.Equal(RawDataTypes.LongBolt, arrival.DeviceType);
            Assert.True(await WelnovoPenController.Default.CreateWelnovoPen(arrival).ConnectAsync());
            // Connecting logs exactly three commands. Stop adds two more, whose last byte changes
            // from 01 to 00, and Skip(3) leaves just those two.
            Assert.Equal(new[] { "03 81 00", "04 A1 00 01", "04 A2 00 01" }, File.ReadAllLines(commands));
            Receiver.Stop();
            Assert.Equal(new[] { "04 A1 00 00", "04 A2 00 00" }, File.ReadAllLines(commands).Skip(3));
        }

        [Fact]
        public async Task IdSerialNumberAndCustomDataAreWrittenAndReadBack()
        {
            var arrival = Receiver.Arrive();
            var pen = WelnovoPenController.Default.CreateWelnovoPen(arrival);
            Assert.True(await pen.ConnectAsync());
            pen.ID = "ALICE";
            pen.PenSerialNumber = "SN-0001";
            var data = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            Assert.True(await pen.WriteCustomDataAsync(data));
            Assert.Equal(data, await pen.ReadCustomDataAsync(32));
            Assert.Equal(data.Take(20), await pen.ReadCustomDataAsync(20));
            Assert.True(await pen.WriteNewCustomDataAsync(data.Take(28).ToArray()));
            // The new-format read returns two leading bytes ahead of the 28 bytes written.
            Assert.Equal(new byte[] { 0x3A, 78 }.Concat(data.Take(28)), await pen.ReadNewCustomDataAsync());

            // A second pen made from the same arrival reads the ID and serial set through the
            // first. So these values are held by the receiver's pen, not by the WelnovoPen object.
            var again = WelnovoPenController.Default.CreateWelnovoPen(arrival);
            Assert.True(await again.ConnectAsync());
            Assert.Equal("ALICE", again.ID);
            Assert.Equal("SN-0001", again.PenSerialNumber.TrimEnd('\0'));
        }

        [Fact]
        public async Task FramesBecomePenEventsAndTheTipReachesTheDriver()
        {
            // The wait 1000 line holds back the frames for a second, so the handlers below are
            // subscribed before the frames play. For example, 2C 01 read little-endian gives
            // pressure 300, FB as a signed byte gives tilt -5, and F6 FF gives Y -10.
            var pen = await ConnectAsync("wait 1000",
                "00 04 01 2C 01 FF 00 00 01 05 FB 10 00", "00 04 00 00 00 FF 00 00 01 00 00 11 00",
                "00 03 20 12", "00 03 00 13",
                "00 02 10 0A 00 F6 FF 03 00 00 00 00 00 00 00 04 00 00 00 02 20 00",
                "00 07 4B", "00 08 02 01");
            var events = new ConcurrentQueue<string>();
            pen.TipEvent += (p, t) => events.Enqueue($"tip {(byte)t.ButtonFlags} {t.Pressure} {t.InkColor.R} {t.TiltX} {t.TiltY}");
            pen.ButtonEvent += (p, b) => events.Enqueue($"button {(byte)b.ButtonFlags:X2}");
            pen.MotionEvent += (p, m) => events.Enqueue($"motion {(byte)m.ButtonFlags:X2} {m.X} {m.Y} {m.TipCos}");
            pen.BatteryEvent += (p, b) => events.Enqueue($"battery {b}");
            pen.TipIntelligentEvent += (p, d) => events.Enqueue($"direction {d}");
            // Each frame raises one event, in frame order. Only the two tip frames reach the
            // driver, as stylus lines carrying the same pressure bytes.
            Assert.True(SpinWait.SpinUntil(() => events.Count == 7, 5000));
            Assert.Equal(new[] { "tip 1 300 255 5 -5", "tip 0 0 255 0 0", "button 20", "button 00",
                "motion 10 10 -10 -0.6", "battery 75", "direction Left" }, events);
            Assert.Equal(new[] { "stylus 00 00 00 00 00 2C 01 00 00 00 00 00 00 00",
                "stylus 00 00 00 00 00 00 00 00 00 00 00 00 00 00" }, File.ReadAllLines(driver));
        }

        [Fact]
        public void KeyboardAndMouseReportsReachTheDriver()
        {
            var service = DeviceService.Default;
            // No pen is involved here, because DeviceService writes straight to the driver file.
            // The key call produces a press report followed by an all-zero release report.
            Assert.True(service.SendHIDKey(new[] { HIDKeys.LWin, HIDKeys.F20 }, true));
            Assert.True(service.SendMouse(1, 5, 0xFB));
            Assert.Equal(new[] { "keyboard 08 6F", "keyboard 00 00", "mouse 01 05 FB 00" }, File.ReadAllLines(driver));
        }

        [Fact]
        public void ReportsReachTheDriverWhileAnotherCallerTakesTheService()
        {
            var service = DeviceService.Default;
            var started = new ManualResetEventSlim();
            var done = new CancellationTokenSource();
            // Another thread keeps reading DeviceService.Default while this thread sends 2000
            // mouse reports through the instance taken earlier. started.Wait makes sure that loop
            // is running first. Every send must return true and produce one driver line.
            var taking = Task.Run(() =>
            {
                started.Set();
                while (!done.IsCancellationRequested)
                {
                    _ = DeviceService.Default;
                }
            });
            started.Wait();
            var sent = Enumerable.Range(0, 2000).Count(i => service.SendMouse(0, 1, 1));
            done.Cancel();
            taking.Wait();
            Assert.Equal((2000, 2000), (sent, File.ReadAllLines(driver).Length));
        }

        [Fact]
        public async Task RefusedCommandsLeaveTheDefaults()
        {
            // The pen refuses two commands. Battery stays at 0, and setting the ID to BOB leaves
            // the earlier PEN-0001.
            var pen = await ConnectAsync("refuse 85", "refuse C6");
            Assert.Equal(0, pen.Battery);
            pen.ID = "BOB";
            Assert.Equal("PEN-0001", pen.ID);
        }

        [Fact]
        public async Task UnpluggedReceiverDisconnectsThePen()
        {
            var pen = await ConnectAsync("wait 1000", "unplug");
            // The value -1 means no status event has arrived yet. The wait line gives time to
            // subscribe before the unplug plays. Afterwards the watcher must also have dropped the
            // pen's address.
            var status = -1;
            pen.ConnectionStatusEvent += (p, s) => Volatile.Write(ref status, (int)s);
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref status) != -1, 5000));
            Assert.Equal(PenConnectionStatus.Disconnected, (PenConnectionStatus)status);
            Assert.False(HidPenDeviceWatcher.HidDevicesList.ContainsKey(pen.Address));
        }
    }
}
