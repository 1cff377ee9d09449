using System.Globalization;
using Gardenor.WpsPlugin.Common;
using Xunit;

namespace Gardenor.Tests.Plugin
{
    /// <summary>
    /// The overlay's side of the IPC channel, opened once in the test process as the overlay
    /// (009) opens it once when its window is made.
    /// </summary>
    public class OverlayChannel
    {
        public OverlayChannel()
        {
            IpcFactory.ConnectClient();
        }

        /// <summary>
        /// What the overlay does at the end of a show (009 MainWindow, SlideShowEnd): one slide
        /// node per slide, from the ink saved in this show.
        /// </summary>
        public static void WriteInkFile(int slideCount)
        {
            InkInfoXmlFactory.CreateFile();
            for (var pageNum = 1; pageNum <= slideCount; pageNum++)
            {
                var num = pageNum - 1;
                InkInfoXmlFactory.AppendSlideNode();
                var info = InkInfomationCollection.GetInkInfomation(pageNum);
                InkInfoXmlFactory.WriteSlideChildrenNode(InkInfoXmlFactory.IndexNode, pageNum.ToString(), num);
                InkInfoXmlFactory.WriteSlideChildrenNode(InkInfoXmlFactory.PositionNode, info.InkXPosition + "," + info.InkYPosition, num);
                InkInfoXmlFactory.WriteSlideChildrenNode(InkInfoXmlFactory.SizeNode, info.InkPngWidth + "," + info.InkPngHeight, num);
                InkInfoXmlFactory.WriteSlideChildrenNode(InkInfoXmlFactory.pathNode, pageNum + ".png", num);
            }
        }
    }

    [CollectionDefinition("Overlay")]
    public class OverlayCollection : ICollectionFixture<OverlayChannel>
    {
    }
}
