using System;
using System.Threading;
using WelnovoTipComponent;
using Xunit;

namespace Gardenor.Tests
{
    /// <summary>
    /// The eraser button as WelnovoHidDevice drives it: one pen-flag report every 8 ms, spans
    /// 600 ms single click and 0 ms double click.
    /// </summary>
    public class EraseButtonTests
    {
        private static int CountClicks(int eraserReports)
        {
            var button = new EraseButton(PenFlags.Eraser, 600, 0, 600);
            var clicks = 0;
            button.Click += (s, e) => Interlocked.Increment(ref clicks);
            for (var i = 0; i < eraserReports; i++)
            {
                button.GetErasePressType(PenFlags.Eraser);
            }
            button.GetErasePressType(PenFlags.None);
            SpinWait.SpinUntil(() => Volatile.Read(ref clicks) > 0, 1000);
            GC.KeepAlive(button);
            return clicks;
        }

        [Fact]
        public void ShortEraserPressClicksOnce()
        {
            Assert.Equal(1, CountClicks(10));
        }

        [Fact]
        public void LongEraserPressDoesNotClick()
        {
            Assert.Equal(0, CountClicks(80));
        }
    }
}
