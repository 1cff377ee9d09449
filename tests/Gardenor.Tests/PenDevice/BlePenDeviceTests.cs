/*
 * Each test writes an input file naming a Bluetooth pen advertisement and the notifications or
 * refusals to play, points WELNOVO_BLE_INPUT at it, and lets Find run the shared
 * WelnovoPenController's Bluetooth watcher until that address arrives. The resulting
 * ReceivedPenEventArgs go to CreateWelnovoPen, and the tests then check connecting, id handling,
 * button and motion events, custom-data reads and writes, refused calls and power-off. Dispose
 * stops the watcher, clears the variable and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Gardenor.Welnovo;
using Xunit;

namespace Gardenor.Tests.PenDevice
{
    /// <summary>
    /// A Bluetooth pen through WelnovoPenController and WelnovoPen: the watcher and the pen are the
    /// WinRT stand-in of stubs/WinRT, playing the input file that each test writes.
    /// </summary>
    public class BlePenDeviceTests : IDisposable
    {
        private readonly string input = Path.GetTempFileName();

        public BlePenDeviceTests()
        {
            PenSdkExample.Program.PrepareHost();
            // Set before any watcher starts, since the pen each test finds is played from this
            // file.
            Environment.SetEnvironmentVariable("WELNOVO_BLE_INPUT", input);
        }

        public void Dispose()
        {
            WelnovoPenController.Default.StopWatch(WatcherTypes.BleOnly);
            Environment.SetEnvironmentVariable("WELNOVO_BLE_INPUT", null);
            File.Delete(input);
        }

        [Fact]
        public async Task PenFoundByTheWatcherIsConnectedQueriedAndItsNotificationsBecomeEvents()
        {
            var pen = Create(Find("A4C138000001",
                "notify fd5abb11 04 10 00",
                "notify fd5abb11 00 11 00",
                "notify fd5abb19 10 05 00 FD FF 03 00 00 00 00 00 00 00 04 00 00 00 02 30 00"));
            var buttons = new List<ButtonData>();
            var motions = new List<MotionData>();
            pen.ButtonEvent += (p, data) => { lock (buttons) buttons.Add(data); };
            // Motions are guarded by the buttons lock too, matching the single lock taken when the
            // spin-wait below reads both counts.
            pen.MotionEvent += (p, data) => { lock (buttons) motions.Add(data); };

            Assert.True(await pen.ConnectAsync());
            Assert.Equal("ABC", pen.ID);
            // Notifications arrive on another thread, so the test waits up to five seconds for two
            // button events and one motion event.
            Assert.True(SpinWait.SpinUntil(() => { lock (buttons) return buttons.Count == 2 && motions.Count == 1; }, 5000));
            Assert.Equal(new[] { ButtonFlags.KeyDown, ButtonFlags.None }, buttons.Select(b => b.ButtonFlags).ToArray());
            Assert.Equal(0x11, buttons[1].Timestamp);
            Assert.Equal((5, -3, -0.6, 0x30), (motions[0].X, motions[0].Y, Math.Round(motions[0].TipCos, 3), motions[0].Timestamp));

            var custom = Enumerable.Range(1, 20).Select(i => (byte)i).ToArray();
            Assert.True(await pen.WriteCustomDataAsync(custom));
            // Twenty bytes written, thirty-two read: the twelve bytes past the written ones come
            // back as 0xFF.
            Assert.Equal(custom.Concat(Enumerable.Repeat((byte)0xFF, 12)), await pen.ReadCustomDataAsync(32));
            var preference = Enumerable.Range(0x80, 28).Select(i => (byte)i).ToArray();
            Assert.True(await pen.WriteNewCustomDataAsync(preference));
            // The expected block is 0x3A, then the low byte of the sum of the first twelve
            // preference bytes, then all 28 bytes; here 0x80 to 0x8B sum to 1602, whose low byte
            // is 0x42.
            var expected = new byte[] { 0x3A, (byte)preference.Take(12).Sum(b => b) }.Concat(preference);
            Assert.Equal(expected, await pen.ReadNewCustomDataAsync());
        }

        [Fact]
        public async Task BluetoothOnlyCallReachesThePenAndARefusedOneFails()
        {
            var pen = Create(Find("A4C138000002", "refuse 15"));
            Assert.True(await pen.ConnectAsync());
            Assert.True(pen.GetSensor());
            Assert.False(pen.GetChargeInStatus());
        }

        [Fact]
        public async Task PenNotChargingAndWithoutReceiverAnswersSo()
        {
            var pen = Create(Find("A4C138000005"));
            Assert.True(await pen.ConnectAsync());
            Assert.False(pen.GetChargeInStatus());
            // With no receiver the dongle serial number and version read back as empty strings
            // rather than null.
            Assert.Equal((string.Empty, string.Empty), (pen.DongleSerialNumber, pen.DongleVersion));
        }

        [Fact]
        public void AdvertisementTooShortForAMemberIdIsPassedOver()
        {
            // The first advertisement ends before the member id bytes that the second one carries,
            // so only the second address may be reported.
            File.WriteAllLines(input, new[] { "adv A4C138000006 -60 2621 01 00 01 41",
                "adv A4C138000007 -60 2621 01 00 01 41 42 43 FF FF FF FF FF FF FF" });
            var found = new List<ulong>();
            var watcher = new BlePenDeviceWatcher();
            watcher.ReceivedPenEvent += (sender, args) => { lock (found) found.Add(args.Address); };
            watcher.Start(ApplicationTypes.Window);
            try
            {
                Assert.True(SpinWait.SpinUntil(() => { lock (found) return found.Count > 0; }, 5000));
                lock (found) Assert.Equal(new[] { 0xA4C138000007UL }, found);
            }
            finally
            {
                // Stopped in finally so a failed assertion does not leave this separate watcher
                // running.
                watcher.Stop();
            }
        }

        [Fact]
        public async Task PenKeepsTheIdItIsGiven()
        {
            var args = Find("A4C138000003");
            var pen = Create(args);
            Assert.True(await pen.ConnectAsync());
            pen.ID = "XYZ";
            // A pen that advertised no id is asked for it.
            var again = Create(new ReceivedPenEventArgs(args.Address, "", args.RSSI, args.DeviceType));
            Assert.True(await again.ConnectAsync());
            // The id set through the first handle is what the second handle gets when it asks the
            // pen.
            Assert.Equal("XYZ", again.ID);
        }

        [Fact]
        public async Task PowerOffDisconnectsThePen()
        {
            var pen = Create(Find("A4C138000004"));
            var status = -1;
            // Status is written from the event thread and read here, hence Volatile; -1 marks that
            // no status has arrived yet.
            pen.ConnectionStatusEvent += (p, s) => Volatile.Write(ref status, (int)s);
            Assert.True(await pen.ConnectAsync());
            Assert.Equal((int)PenConnectionStatus.Connected, Volatile.Read(ref status));
            pen.PowerOff();
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref status) == (int)PenConnectionStatus.Disconnected, 5000));
        }

        private static WelnovoPen Create(ReceivedPenEventArgs args)
        {
            return WelnovoPenController.Default.CreateWelnovoPen(args);
        }

        /// <summary>
        /// Writes the input file, a pen advertising the member id "ABC" and the given lines below,
        /// and waits for the Bluetooth watcher to report it.
        /// </summary>
        private ReceivedPenEventArgs Find(string address, params string[] lines)
        {
            File.WriteAllLines(input, new[] { $"adv {address} -60 2621 01 00 01 41 42 43 FF FF FF FF FF FF FF" }.Concat(lines));
            ReceivedPenEventArgs found = null;
            WelnovoPenController.PenArrivalEventHandle onArrival = args =>
            {
                // The handler sits on the shared Default controller, so arrivals for any other
                // address are ignored; the address text is parsed as hexadecimal, giving
                // 0xA4C138000001 for the first test.
                if (args.Address == Convert.ToUInt64(address, 16))
                {
                    Volatile.Write(ref found, args);
                }
            };
            WelnovoPenController.Default.PenArrivalEvent += onArrival;
            try
            {
                WelnovoPenController.Default.StartWatch(ApplicationTypes.Window, WatcherTypes.BleOnly);
                Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref found) != null, 5000));
                Assert.Equal(("ABC", RawDataTypes.BluetoothWinRT), (found.ID, found.DeviceType));
                return found;
            }
            finally
            {
                WelnovoPenController.Default.PenArrivalEvent -= onArrival;
                // The watcher is stopped once the pen is found, so CreateWelnovoPen and
                // ConnectAsync run after it has ended.
                WelnovoPenController.Default.StopWatch(WatcherTypes.BleOnly);
            }
        }
    }
}
