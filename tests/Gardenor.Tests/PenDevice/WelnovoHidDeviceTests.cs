using System;
using System.IO;
using System.Linq;
using System.Threading;
using BeltaNia;
using WelnovoTipComponent;
using Xunit;

namespace Gardenor.Tests.PenDevice
{
    /// <summary>
    /// The eraser button through the receiver: WelnovoHidDevice starts the kit (BeltaNia's
    /// x64\WelnovoHidKit.dll, the stand-in of stubs/WelnovoHidKit), whose pen sends its reports.
    /// </summary>
    public class WelnovoHidDeviceTests
    {
        /// <summary>
        /// A press shorter than the click span (600 ms) clicks once; a longer one doesn't click.
        /// </summary>
        [Theory]
        [InlineData(10, 1)]
        [InlineData(80, 0)]
        public void EraserPressOnThePenClicksTheEraseButtonWhenShort(int eraserReports, int expectedClicks)
        {
            var input = Path.GetTempFileName();
            File.WriteAllLines(input, Enumerable.Repeat("05 02", eraserReports).Concat(new[] { "05 00" }));
            Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_INPUT", input);
            var clicks = 0;
            EraseButtonClickHandler onClick = (s, e) => Interlocked.Increment(ref clicks);
            WelnovoHidDevice.EraseButtonClick += onClick;
            try
            {
                WelnovoHidDevice.AppStart(ApplicationType.Window);
                SpinWait.SpinUntil(() => Volatile.Read(ref clicks) > 0, 5000);
                Assert.Equal(expectedClicks, Volatile.Read(ref clicks));
            }
            finally
            {
                WelnovoHidDevice.AppStop();
                WelnovoHidDevice.EraseButtonClick -= onClick;
                Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_INPUT", null);
                File.Delete(input);
            }
        }
    }
}
