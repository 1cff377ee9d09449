/*
 * Maps screen pixels to slide units, assuming the slide is scaled to the full screen height and
 * centered horizontally.
 */
using System.Windows.Forms;
using Gardenor.WpsPlugin.Common;

namespace Gardenor.WpsPlugin.EvleNo
{
    internal class Utils
    {
        /// <summary>
        /// The primary screen size is divided by the ratio DeviceDPI.X / DeviceDPI.DefaultDPI, or
        /// the Y equivalent for the height.
        /// </summary>
        private static readonly float ScreenWidth = Screen.PrimaryScreen.Bounds.Width / (DeviceDPI.X / DeviceDPI.DefaultDPI);
        private static readonly float ScreenHeight = Screen.PrimaryScreen.Bounds.Height / (DeviceDPI.Y / DeviceDPI.DefaultDPI);
        /// <summary>
        /// ratio is the slide's on-screen width, and x outside that centered band returns -0.1,
        /// -0.1; y is not bounds-checked. For example, on a 1920×1080 screen a 720×540 slide gives
        /// ratio 1440 and a margin of 240, so x=200 is rejected and x=960 maps to 360.
        /// </summary>
        public static Position ScreenToClientPoint(float x, float y, float clientWidth, float clientHeight)
        {
            var ratio = clientWidth * ScreenHeight / clientHeight;

            if (x < (ScreenWidth - ratio) / 2 || x > (ScreenWidth + ratio) / 2)
            {
                return new Position
                {
                    X = -0.1F,
                    Y = -0.1F
                };
            }

            x -= (ScreenWidth - ratio) / 2;

            return new Position
            {
                X = x / (ratio / clientWidth),
                Y = y / (ScreenHeight / clientHeight),
            };
        }

        /// <summary>
        /// Applies the same scales as ScreenToClientPoint but without the margin, so 144 px maps to
        /// 72 in that example.
        /// </summary>
        public static Size ScreenToClientSize(float width, float height, float clientWidth, float clientHeight)
        {
            var ratio = clientWidth * ScreenHeight / clientHeight;

            return new Size
            {
                Width = width / (ratio / clientWidth),
                Height = height / (ScreenHeight / clientHeight),
            };
        }
    }
}
