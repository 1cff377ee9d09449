using System;
using System.Runtime.Remoting;
using System.Threading;
using Gardenor.WpsPlugin.Common;
using Xunit;

namespace Gardenor.Tests.Plugin
{
    /// <summary>
    /// What the overlay and the add-in share: the ink file, the colour cycle and the IPC object.
    /// </summary>
    [Collection("Overlay")]
    public class CommonTests
    {
        [Fact]
        public void InkFileWrittenByOverlayIsReadByAddIn()
        {
            InkInfomationCollection.Clear();
            InkInfomationCollection.Add(2, new InkInfomation { InkXPosition = 12.5F, InkYPosition = 40, InkPngWidth = 300, InkPngHeight = 120.25F });
            OverlayChannel.WriteInkFile(3);

            InkInfoXmlFactory.LoadFile();
            Assert.Equal(3, InkInfoXmlFactory.GetSlideCount());
            var empty = InkInfoXmlFactory.ReadSlideChildrenNode(0);
            Assert.Equal(0, empty.InkPngWidth);
            var ink = InkInfoXmlFactory.ReadSlideChildrenNode(1);
            Assert.Equal(new[] { 12.5F, 40, 300, 120.25F }, new[] { ink.InkXPosition, ink.InkYPosition, ink.InkPngWidth, ink.InkPngHeight });
            Assert.Equal("2.png", ink.InkPngPath);
            InkInfomationCollection.Clear();
        }

        [Fact]
        public void BothSidesFollowTheSameColourCycle()
        {
            var addIn = new SwitchColorFactory();
            var overlay = new SwitchColorFactory();
            var stopped = 0;
            overlay.StopTimer += (s, e) => Interlocked.Increment(ref stopped);

            Assert.Equal(0x0000FF, addIn.GetCurrentColor());
            var colours = new int[4];
            for (var press = 0; press < 4; press++)
            {
                colours[press] = addIn.SwitchColor();
                Assert.Equal(colours[press], overlay.SwitchColor());
                Assert.Equal((press + 1) % 4, overlay.GetCurrentIndex());
            }
            Assert.Equal(4, new System.Collections.Generic.HashSet<int>(colours).Count);
            Assert.Equal(0x0000FF, colours[3]);

            // The colour panel hides a while after the last switch.
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref stopped) > 0, 10000));
        }

        [Fact]
        public void CallsCrossTheChannelToTheOverlaysEvents()
        {
            var proxy = IpcFactory.ConnectServer();
            NextSlideShowEventArgs next = null;
            EventHandler<NextSlideShowEventArgs> handler = (s, e) => next = e;
            CrossAppDomainObject.NextSlideShow += handler;
            try
            {
                Assert.True(RemotingServices.IsTransparentProxy(proxy));
                proxy.OnNextSlideShow(null, 1, 2);
                Assert.Equal(1, next.CurrentSlideIndex);
                Assert.Equal(2, next.NextSlideIndex);

                // The ink of an earlier show is forgotten when a show begins in a running overlay.
                InkInfomationCollection.Add(1, new InkInfomation());
                Assert.Equal(1, proxy.GetStrokesCount());
                proxy.OnSlideShowBegin(null, EventArgs.Empty);
                Assert.Equal(0, proxy.GetStrokesCount());
            }
            finally
            {
                CrossAppDomainObject.NextSlideShow -= handler;
                IpcFactory.UnregisterIpcChannel();
            }
        }
    }
}
