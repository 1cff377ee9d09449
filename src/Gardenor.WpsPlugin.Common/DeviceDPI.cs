/*
 * Reports the screen's horizontal and vertical DPI. Each property read creates a Graphics object
 * for the desktop window, reads its DPI and then disposes it, so no object is cached.
 */
using System.Drawing;

namespace Gardenor.WpsPlugin.Common
{
    public class DeviceDPI
    {
        /// <summary>
        /// 96 is the Windows baseline DPI at 100% scaling.
        /// </summary>
        public static readonly float DefaultDPI = 96.0f;

        public static float X
        {
            get
            {
                using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
                {
                    return graphics.DpiX;
                }
            }
        }

        public static float Y
        {
            get
            {
                using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
                {
                    return graphics.DpiY;
                }
            }
        }
    }
}
