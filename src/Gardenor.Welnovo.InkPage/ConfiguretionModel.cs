/*
 * Groups the settings kept for one configuration: the white-board pen, the highlighter, the
 * background, the menu location, and the positions of the ink canvas and the screenshot hint.
 */
using Gardenor.Welnovo.InkPage.Pens;
using System.Windows;
using System.Windows.Media;


namespace Gardenor.Welnovo.InkPage
{
    public class ConfiguretionModel
    {
        /// <summary>
        /// 白板笔
        /// </summary> 
        public WhiteBoardPen WhiteBoardPen { get; set; }

        /// <summary>
        /// 荧光笔
        /// </summary>
        public Highlighter Highlighter { get; set; }
        public Background Background { get; set; }
        public MenuLocation MenuLocation { get; set; }
        public Point InkCanvasLocation { get; set; }
        public Point ScreenshotHintLocation { get; set; }
    }

    /// <summary>
    /// GriddingManager fills its background tiles with Color, and MainWindow paints its grid with
    /// the same brush.
    /// </summary>
    public class Background
    {
        /// <summary>
        /// 背景颜色
        /// </summary>
        public Brush Color { get; set; }
        /// <summary>
        /// 背景类型
        /// </summary>
        public GriddingType GriddingType { get; set; }
    }

}
