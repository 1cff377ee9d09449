using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Rectangle = System.Drawing.Rectangle;

namespace Gardenor.Welnovo.InkPage
{
    public class ScreenshotManager
    {
        /// <summary>
        /// Frees the GDI bitmap handle created by GetHbitmap, which the garbage collector does not
        /// release.
        /// </summary>
        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        #region 
        /// <summary>
        /// 全屏截图
        /// </summary>
        /// <returns></returns>
        public static BitmapSource FullScreenshot()
        {
            // Covers the primary screen only; values are in WPF units and ScreenshotPart converts
            // them to pixels.
            return ScreenshotPart(0, 0, SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
        }

        //屏幕区域截图
        /// <summary>
        /// 截图
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static BitmapSource ScreenshotPart(double x, double y, double width, double height)
        {
            if (width <= 0 || height <= 0)
                return null;

            // WPF units are multiplied by the DPI factors to get device pixels; e.g. 100 units at
            // factor 1.5 gives 150 pixels. Truncation can lose up to one pixel.
            using (var screenBitmap = GetScreenBitmap((int)(x * Common.DPIX), (int)(y * Common.DPIY), (int)(width * Common.DPIX), (int)(height * Common.DPIY)))
            {
                // A size that truncates to no pixel gives no bitmap.
                if (screenBitmap == null)
                    return null;

                // Empty rect copies the whole bitmap. The BitmapSource has copied the pixels, so
                // the GDI handle from GetHbitmap is freed before returning.
                IntPtr hBitmap = screenBitmap.GetHbitmap();
                BitmapSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
                return bitmapSource;
            }
        }

        /// <summary>
        /// 屏幕截图
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private static Bitmap GetScreenBitmap(int x, int y, int width, int height)
        {
            if (width <= 0 || height <= 0)
                return null;

            var rcScreen = new Rectangle(x, y, width, height);
            var bmpScreenshot = new Bitmap(rcScreen.Width, rcScreen.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmpScreenshot))
            {
                // Copies from screen coordinates (x, y) to the bitmap origin; pixels outside the
                // screens come back unfilled.
                g.CopyFromScreen(rcScreen.X, rcScreen.Y, 0, 0, rcScreen.Size, CopyPixelOperation.SourceCopy);
            }
            return bmpScreenshot;
        }
        #endregion
    }
}
