using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Gardenor.Welnovo;
using WelnoVoPenSDKInvoke;
using Xunit;

namespace Gardenor.Tests.Sdk
{
    /// <summary>
    /// The pen SDK as its callers use it: SDKManager, PenEventNotifyManager and WelnovoPenFactory
    /// over the real device layers and the stand-ins of the receiver kit, the Bluetooth API and the
    /// driver. Button and motion frames come 8 ms apart, as the pen reports.
    /// </summary>
    public class SdkManagerTests
    {
        /// <summary>
        /// The status line logged when the scripted pen joins, at battery 100; several tests wait
        /// for it before calling the SDK.
        /// </summary>
        private const string Connected = "PenConnectionStatusChanged Connected address 201908311 battery 100 id PEN-0001";

        /// <summary>
        /// The receiver's pen: time for the SDK to connect it and read its preference, then frames.
        /// </summary>
        private static string[] Pen(params string[][] frames)
        {
            // The leading wait lets the SDK connect before any frame arrives; the frame arrays are
            // then flattened in order, so Pen(new[] { "00 07 5A" }, Wait(300)) gives { "wait
            // 1500", "00 07 5A", "wait 300" }.
            return new[] { "wait 1500" }.Concat(frames.SelectMany(f => f)).ToArray();
        }

        private static string[] Wait(int milliseconds)
        {
            // A one-item script, so pauses mix with frame arrays in Pen.
            return new[] { "wait " + milliseconds };
        }

        private static string[] Lines(SdkRun sdk, string prefix)
        {
            // The log order is kept; a "PenButton" prefix also matches "PenButtonContainKeys"
            // lines, which the button tests rely on.
            return sdk.Host.Lines.Where(l => l.StartsWith(prefix)).ToArray();
        }

        private static void WaitForPreference(SdkRun sdk)
        {
            // Polls for up to 5 s until the preference read from the pen has shortcut click data;
            // a timeout fails the test instead of letting later steps read an unread preference.
            Assert.True(SpinWait.SpinUntil(() => ((UserPreference)sdk.Host.Run(a => WelnovoPenFactory.GetUserPreference((ulong)a[0]), SdkRun.Address))
                .ShortcutKeySingleClick.data != null, 5000));
        }

        /// <summary>
        /// A preference as the pen stores it: the keys of page down, page up, shortcut click (here
        /// Ctrl+C) and double click, then the motion block (check code, spotlight, magnifier,
        /// laser, mode) whose checksum covers the bytes after the check code.
        /// </summary>
        private static byte[] Preference(int checkSumError)
        {
            var bytes = new byte[] { 0, 0, 0x29, 0, 2, 0x3E, 0, 1, 6, 0, 8, 0x6E, 0x3A, 0, 50, 50, 0, 50, 0, 0xFF, 0xFF, 0xFF, 2, 0, 0, 0xFF, 0xFF, 3 };
            // The check byte is the sum of every byte after it plus checkSumError, cast so it
            // wraps modulo 256; an error of 1 makes it disagree with the data.
            bytes[13] = (byte)(bytes.Skip(14).Sum(b => b) + checkSumError);
            return bytes;
        }

        [Fact]
        public void ReceiverPenConnectsReportsItsBatteryAndLeavesWhenUnplugged()
        {
            // The one frame is all that arrives between connecting and unplugging, so the change
            // to battery 90 and the disconnect at 90 both follow from it.
            using (var sdk = new SdkRun(Pen(new[] { "00 07 5A" }, Wait(300), new[] { "unplug" })))
            {
                sdk.Host.Start();
                sdk.WaitFor("PenConnectionStatusChanged Disconnected address 201908311 battery 90 id PEN-0001");
                // Arrival lines are filtered out, so only these three SDK events are compared, in
                // order.
                Assert.Equal(new[] { Connected, "BatteryChanged 90", "PenConnectionStatusChanged Disconnected address 201908311 battery 90 id PEN-0001" },
                    sdk.Host.Lines.Where(l => !l.StartsWith("arrival")));
            }
        }

        [Theory]
        [InlineData(0, "keyboard 01 06")]
        [InlineData(1, "keyboard 08 6F")]
        public void PreferenceOnThePenIsReadWhenItConnectsAndABadChecksumGivesTheDefaults(int checkSumError, string keys)
        {
            using (var sdk = new SdkRun(Pen(Wait(500), new[] { "00 01 00" }, Wait(300), new[] { "00 01 01" }, Wait(1000), SdkRun.Press(0x20, 3))))
            {
                sdk.Host.Start();
                WaitForPreference(sdk);
                // Writes the bytes straight through the pen object rather than the factory, so the
                // SDK has to read and check them itself.
                Assert.True((bool)sdk.Host.Run(a => WelnovoPenDictonary.GetWelnovoPen((ulong)a[0]).WriteNewCustomDataAsync((byte[])a[1]).Result,
                    SdkRun.Address, Preference(checkSumError)));
                // One key report and its release, hence two entries.
                Assert.True(SpinWait.SpinUntil(() => sdk.Driver.Length == 2, 10000));
                // With a good checksum the written shortcut keys are sent; with a bad one the
                // defaults, the same "08 6F" that the shortcut test sees.
                Assert.Equal(new[] { keys, "keyboard 00 00" }, sdk.Driver);
            }
        }

        [Fact]
        public void ShortcutButtonClickDoubleClickAndLongPress()
        {
            // Three frames span 24 ms: the first lone press is a click, the two back-to-back
            // presses a double click, and 80 frames (640 ms) a long press.
            using (var sdk = new SdkRun(Pen(SdkRun.Press(0x20, 3), Wait(1000), SdkRun.Press(0x20, 3), SdkRun.Press(0x20, 3), Wait(1000), SdkRun.Press(0x20, 80))))
            {
                sdk.Host.Start();
                sdk.WaitFor("PenButton ShortcutKey LongPressUp", 10000);
                Assert.Equal(new[] { "PenButton ShortcutKey Click", "PenButtonContainKeys ShortcutKey Click keys 08 6F",
                    "PenButtonContainKeys ShortcutKey DoubleClick keys 08 6E", "PenButton ShortcutKey DoubleClick",
                    "PenButton ShortcutKey LongPressDown", "PenButton ShortcutKey LongPressUp" }, Lines(sdk, "PenButton"));
                // Each click or double click sends its keys followed by the all-zero release; the
                // long press sends no keys.
                Assert.Equal(new[] { "keyboard 08 6F", "keyboard 00 00", "keyboard 08 6E", "keyboard 00 00" }, sdk.Driver);
            }
        }

        [Fact]
        public void PageUpAndPageDownClickAndLongPress()
        {
            using (var sdk = new SdkRun(Pen(SdkRun.Press(0x04, 3), Wait(300), SdkRun.Press(0x08, 3), Wait(300), SdkRun.Press(0x04, 80))))
            {
                sdk.Host.Start();
                sdk.WaitFor("PenButton PageDownKey LongPressUp", 10000);
                Assert.Equal(new[] { "PenButton PageDownKey Click", "PenButtonContainKeys PageDownKey Click keys 00 4E",
                    "PenButton PageUpKey Click", "PenButtonContainKeys PageUpKey Click keys 00 4B",
                    "PenButton PageDownKey LongPressDown", "PenButton PageDownKey LongPressUp" }, Lines(sdk, "PenButton"));
                // Unlike the shortcut key, a long press of page down sends its own key pair ("00
                // 29", then release).
                Assert.Equal(new[] { "keyboard 00 4E", "keyboard 00 00", "keyboard 00 4B", "keyboard 00 00", "keyboard 00 29", "keyboard 00 00" }, sdk.Driver);
            }
        }

        [Fact]
        public void MotionButtonClicksMovesAndDragsTheMouse()
        {
            // Hold takes a frame count and a movement step: lone short hold, two quick holds, a
            // 240 ms hold moving (2, -1), then a short hold followed straight away by a long one
            // moving (1, 1).
            using (var sdk = new SdkRun(Pen(SdkRun.Hold(3, 0, 0), Wait(1000), SdkRun.Hold(3, 0, 0), SdkRun.Hold(3, 0, 0), Wait(1000),
                SdkRun.Hold(30, 2, -1), Wait(1000), SdkRun.Hold(3, 0, 0), SdkRun.Hold(30, 1, 1))))
            {
                sdk.Host.Start();
                sdk.WaitFor("PenMotionKey LongPressExtensionUp Mouse", 10000);
                Assert.Equal(new[] { "PenMotionKey Click Mouse", "PenMotionKey LongPressDown Mouse", "PenMotionKey LongPressUp Mouse",
                    "PenMotionKey LongPressExtensionUp Mouse" }, Lines(sdk, "PenMotionKey"));
                var click = new[] { "mouse 01 00 00 00", "mouse 00 00 00 00" };
                // Three down-up pairs for the three short holds, six moves with no button, six
                // moves with the button down (the drag), and a final release.
                Assert.Equal(click.Concat(click).Concat(click).Concat(Enumerable.Repeat("mouse 00 02 FF 00", 6))
                    .Concat(Enumerable.Repeat("mouse 01 01 01 00", 6)).Concat(new[] { "mouse 00 00 00 00" }), sdk.Driver);
            }
        }

        [Fact]
        public void TipTurnedLeftOrRightIsAnUprightClickOrDoubleClick()
        {
            // Two tip frames in quick succession make a click then a double click; the frame after
            // 1200 ms stands alone and is a click again.
            using (var sdk = new SdkRun(Pen(new[] { "00 08 02 01", "00 08 02 02" }, Wait(1200), new[] { "00 08 02 01" })))
            {
                sdk.Host.Start();
                sdk.WaitFor(Connected);
                Assert.True(SpinWait.SpinUntil(() => Lines(sdk, "PenUpright").Length == 3, 10000));
                Assert.Equal(new[] { "PenUpright Click", "PenUpright DoubleClick", "PenUpright Click" }, Lines(sdk, "PenUpright"));
            }
        }

        [Fact]
        public void WelnovoPenFactorySetsTheUserIdAndPutsThePenToSleep()
        {
            // An empty script still yields a connected pen, which is enough for commands that need
            // no frames.
            using (var sdk = new SdkRun(new string[0]))
            {
                sdk.Host.Start();
                sdk.WaitFor(Connected);
                sdk.Host.Run(a =>
                {
                    WelnovoPenFactory.SetUserID((ulong)a[0], "BOB");
                    WelnovoPenFactory.SetSleep((ulong)a[0]);
                    return null;
                }, SdkRun.Address);
                sdk.WaitFor("UserIdChanged BOB");
                // Waits until the sleep command is the last one sent, so the command list is
                // complete when it is read.
                Assert.True(SpinWait.SpinUntil(() => sdk.Commands.LastOrDefault() == "03 0C 00", 5000));
                var commands = sdk.Commands;
                // The user-id command carries the id bytes padded with zeros to a fixed length.
                Assert.Contains("0D C6 00 42 4F 42 00 00 00 00 00 00 00", commands);
                // The last two commands sent are "04 02 00 01" and then the sleep command.
                Assert.Equal(new[] { "04 02 00 01", "03 0C 00" }, commands.Skip(commands.Length - 2));
            }
        }

        [Fact]
        public void WelnovoPenFactorySavesThePreferenceOnThePen()
        {
            using (var sdk = new SdkRun(new string[0]))
            {
                sdk.Host.Start();
                WaitForPreference(sdk);
                var preference = (UserPreference)sdk.Host.Run(a => WelnovoPenFactory.GetUserPreference((ulong)a[0]), SdkRun.Address);
                // Changes only the shortcut click keys, to the pair that the checksum test expects
                // as "keyboard 01 06".
                preference.ShortcutKeySingleClick.data = new byte[] { 1, 6 };
                Assert.Equal(true, sdk.Host.Run(a => WelnovoPenFactory.SaveUserPreference((ulong)a[0], (UserPreference)a[1]), SdkRun.Address, preference));
                // Waits for the new-layout write command ("14 F1 00 02") before reading the pen
                // back.
                Assert.True(SpinWait.SpinUntil(() => sdk.Commands.Any(c => c.StartsWith("14 F1 00 02")), 5000));
                var stored = Preference(0);
                // The pen holds 0x3A, a wrapped byte sum of the first 12 stored bytes, then
                // exactly Preference(0); so the saved layout equals the test's stored form.
                Assert.Equal(new byte[] { 0x3A, (byte)stored.Take(12).Sum(b => b) }.Concat(stored),
                    (byte[])sdk.Host.Run(a => WelnovoPenDictonary.GetWelnovoPen((ulong)a[0]).ReadNewCustomDataAsync().Result, SdkRun.Address));
            }
        }

        [Fact]
        public void WelnovoPenFactoryReportsAPreferenceSavedInTheOlderLayoutWhenThePenRefusesTheNewOne()
        {
            // With the pen scripted to refuse, saving still returns true and an older-layout
            // command ("14 F1 00 01") is sent.
            using (var sdk = new SdkRun(new[] { "refuse 36" }))
            {
                sdk.Host.Start();
                WaitForPreference(sdk);
                var preference = (UserPreference)sdk.Host.Run(a => WelnovoPenFactory.GetUserPreference((ulong)a[0]), SdkRun.Address);
                Assert.Equal(true, sdk.Host.Run(a => WelnovoPenFactory.SaveUserPreference((ulong)a[0], (UserPreference)a[1]), SdkRun.Address, preference));
                Assert.Contains(sdk.Commands, c => c.StartsWith("14 F1 00 01"));
            }
        }

        [Fact]
        public void DisabledButtonsAndMotionSendNothing()
        {
            // Disabling happens after connecting but before the frames, which start 1500 ms in.
            using (var sdk = new SdkRun(Pen(SdkRun.Press(0x20, 3), Wait(1000), SdkRun.Hold(3, 0, 0), Wait(1000))))
            {
                sdk.Host.Start();
                sdk.WaitFor(Connected);
                sdk.Host.Run(a =>
                {
                    WelnovoPenFactory.SetButtonEnableStatus((ulong)a[0], false);
                    WelnovoPenFactory.SetMotionEnableStatus((ulong)a[0], false);
                    return null;
                }, SdkRun.Address);
                // The motion event still arrives; only output to the driver is stopped.
                sdk.WaitFor("PenMotionKey Click Mouse", 10000);
                // Button events also keep being logged while disabled.
                Assert.Contains("PenButton ShortcutKey Click", sdk.Host.Lines);
                Assert.Empty(sdk.Driver);
            }
        }

        [Fact]
        public void OutsideMouseModeTheMotionButtonMovesNoMouse()
        {
            using (var sdk = new SdkRun(Pen(Wait(1000), SdkRun.Hold(3, 0, 0), Wait(1000))))
            {
                sdk.Host.Start();
                sdk.WaitFor(Connected);
                sdk.Host.Run(a =>
                {
                    // Any mode other than Mouse: the motion event is then logged with that mode's
                    // name.
                    WelnovoPenFactory.SetSkyMouseStatus((ulong)a[0], SkyMouseTypes.LaserRedDot);
                    return null;
                }, SdkRun.Address);
                sdk.WaitFor("PenMotionKey Click LaserRedDot", 10000);
                Assert.Equal(SkyMouseTypes.LaserRedDot, sdk.Host.Run(a => WelnovoPenFactory.GetSkyMouseStatus((ulong)a[0]), SdkRun.Address));
                Assert.Empty(sdk.Driver);
            }
        }

        [Fact]
        public void BoundPensAreKeptInTheConfigurationFile()
        {
            using (var sdk = new SdkRun(new string[0]))
            {
                // Configuration calls run in the host without a pen address and before Start.
                sdk.Host.Run(a =>
                {
                    ConfigurationMansger.WriteConfigureData("1234", "ALICE");
                    ConfigurationMansger.EnabledBLE = true;
                    return null;
                });
                sdk.Host.Start(WatcherTypes.Bluetooth);
                Assert.Equal("ALICE", sdk.Host.Run(a => WelnovoPenBoundDictonary.GetUserID(1234)));
                Assert.Equal(true, sdk.Host.Run(a => ConfigurationMansger.EnabledBLE));
                var file = Path.Combine(sdk.Folder, "AppData", "WelnovoPen", "configuration.xml");
                // Each BoundPen slot as "address userid"; an empty slot reads "0 ".
                Func<string[]> slots = () => XDocument.Load(file).Root.Elements("BoundPen").Select(p => p.Element("BluetoothAddress").Value + " " + p.Element("UserID").Value).ToArray();
                // The file has three slots; the written pen takes the first.
                Assert.Equal(new[] { "1234 ALICE", "0 ", "0 " }, slots());
                sdk.Host.Run(a =>
                {
                    ConfigurationMansger.ResetBoundPen("1234");
                    return null;
                });
                // Resetting returns the slot to its empty form.
                Assert.Equal(new[] { "0 ", "0 ", "0 " }, slots());
            }
        }

        [Fact]
        public void SettingTipSetsTheDriversStylusSettings()
        {
            // Needs no SdkRun: the settings are read back from the default device service.
            Assert.True(new DeviceServiceFactory().SettingTip(1920, 1080, 32767, 16383, 5));
            var settings = DeviceService.Default.GetDriverSetting().Value;
            Assert.Equal(new[] { 1920, 1080, 32767, 16383, 5 }, new[] { settings.Size.Width, settings.Size.Height, settings.Range.Width, settings.Range.Height, settings.DelayTime }.Select(v => (int)v));
        }

        [Fact]
        public void PressesFrom600MsForButtonsAnd200MsForMotionAreLong()
        {
            // At 8 ms a frame, 74 frames (592 ms) stay a click and 75 (600 ms) are a long press;
            // for motion, 24 frames (192 ms) are a click and 25 (200 ms) a long press.
            using (var sdk = new SdkRun(Pen(SdkRun.Press(0x20, 74), Wait(1000), SdkRun.Press(0x20, 75), Wait(300), SdkRun.Hold(24, 0, 0), Wait(1000), SdkRun.Hold(25, 0, 0))))
            {
                sdk.Host.Start();
                sdk.WaitFor("PenMotionKey LongPressUp Mouse", 10000);
                Assert.Equal(new[] { "PenButton ShortcutKey Click", "PenButton ShortcutKey LongPressDown", "PenButton ShortcutKey LongPressUp",
                    "PenMotionKey Click Mouse", "PenMotionKey LongPressDown Mouse", "PenMotionKey LongPressUp Mouse" },
                    sdk.Host.Lines.Where(l => l.StartsWith("PenButton ") || l.StartsWith("PenMotionKey")));
            }
        }

        [Theory]
        [InlineData("<RSSI>-100</RSSI><MaxCount>3</MaxCount>", -50, false, true)]
        [InlineData("<RSSI>-100</RSSI><MaxCount>0</MaxCount>", -50, false, false)]
        [InlineData("<RSSI>-70</RSSI><MaxCount>3</MaxCount>", -80, false, false)]
        [InlineData("<RSSI>-100</RSSI><MaxCount>3</MaxCount>", -50, true, false)]
        public void BluetoothPenIsConnectedUnderMaxCountAboveTheMinimumRssiAndWhenBound(string setting, int rssi, bool otherPenBound, bool connected)
        {
            // The setting fragment supplies the minimum RSSI and the pen limit; the advertisement
            // line supplies the address and the signal strength.
            using (var sdk = new SdkRun(new string[0], setting, new[] { $"adv A4C138000001 {rssi} 2621 01 00 01 41 4C 49 43 45 FF FF FF FF FF" }))
            {
                // Binding pen 1 first means the advertised pen is not the bound one.
                if (otherPenBound)
                {
                    sdk.Host.Run(a =>
                    {
                        ConfigurationMansger.WriteConfigureData("1", "BOB");
                        return null;
                    });
                }
                sdk.Host.Start(WatcherTypes.Bluetooth);
                // The address is interpolated as a decimal ulong, as the log writes it.
                sdk.WaitFor($"arrival {0xA4C138000001} {rssi}");
                // SpinUntil returns false after 3 s rather than failing, so both outcomes can be
                // checked: -50 above -100 with room connects; MaxCount 0, -80 below -70 or another
                // bound pen keep it out.
                Assert.Equal(connected, SpinWait.SpinUntil(() => sdk.Host.Lines.Contains($"PenConnectionStatusChanged Connected address {0xA4C138000001} battery 100 id ALICE"), 3000));
            }
        }
    }
}
