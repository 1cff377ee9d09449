/*
 * Shared helpers for the ink page. Common turns the settings file's text back into colors, bools,
 * enums, numbers and points, and exposes screen size, DPI scale and a temporary image folder. Most
 * of its parsers fall back to a default on bad input, while ColorFromString, BoolFromSrting and
 * EditingModeFromString throw. DrawingAttributesFactory keeps one shared DrawingAttributes and
 * reshapes it for the current pen: a round tip for a whiteboard pen, or a flat rectangle for a
 * highlighter.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using static Gardenor.Welnovo.InkPage.Common;
using Gardenor.Welnovo.InkPage.Pens;

using System.Windows.Ink;

namespace Gardenor.Welnovo.InkPage
{
    public static class Common
    {
        public const int DefaultDPI = 96;

        /// <summary>
        /// Screen scale relative to 96 DPI; for example, a DPI of 144 gives 1.5.
        /// </summary>
        public static float DPIX
        {
            get { return graphics.DpiX / DefaultDPI; }
        }

        public static float DPIY
        {
            get { return graphics.DpiY / DefaultDPI; }
        }

        public static string TemporaryImagePath
        {
            get
            {
                // Lies under the user's Documents folder, and the folder is created on first
                // access.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\WelnovoPen\InkPage\";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }

        /// <summary>
        /// Created once for window handle zero and kept for the life of the process; both DPI
        /// properties read from it.
        /// </summary>
        private static System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
        public static readonly Brush DefaultBackgroundColor = Brushes.White;
        public static readonly Brush SelectedBackgroundColor = Brushes.DarkGray;

        /// <summary>
        /// Read once when Common is first used, so later changes to the screen are not picked up.
        /// </summary>
        public static readonly double ScreenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
        public static readonly double ScreenHeight = System.Windows.SystemParameters.PrimaryScreenHeight;

        /// <summary>
        /// Reads the first eight hex digits after the '#' as alpha, red, green and blue, in that
        /// order; for example, "#FFFF0000" gives A 255, R 255, G 0, B 0. Extra digits are ignored,
        /// and null or fewer than eight digits throws.
        /// </summary>
        public static Color ColorFromString(string colorStr)
        {
            try
            {
                string hex = colorStr.Replace('#', ' ').Trim();
                byte[] bytes = new byte[4];

                for (int i = 0; i < 4; i++)
                {
                    string arg = hex.Substring(i * 2, 2);
                    bytes[i] = Convert.ToByte(arg, 16);
                }

                return System.Windows.Media.Color.FromArgb(bytes[0], bytes[1], bytes[2], bytes[3]);
            }
            catch (InvalidCastException)
            {
                throw new InvalidCastException("Cast Invalid!");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Accepts only the four exact, case-sensitive names below; any other string, including
        /// null, throws ArgumentException.
        /// </summary>
        public static InkCanvasEditingMode EditingModeFromString(string modeStr)
        {
            InkCanvasEditingMode mode = InkCanvasEditingMode.None;

            switch (modeStr)
            {
                case "None":
                    mode = InkCanvasEditingMode.None;
                    break;
                case "Ink":
                    mode = InkCanvasEditingMode.Ink;
                    break;
                case "EraseByStroke":
                    mode = InkCanvasEditingMode.EraseByStroke;
                    break;
                case "Select":
                    mode = InkCanvasEditingMode.Select;
                    break;
                default:
                    throw new ArgumentException("Argument Invalid");
            }

            return mode;
        }

        /// <summary>
        /// Only the exact strings "True" and "False" pass; "true", an empty string or null all
        /// throw.
        /// </summary>
        public static bool BoolFromSrting(string boolStr)
        {
            if (boolStr == bool.TrueString)
            {
                return true;
            }

            if (boolStr == bool.FalseString)
            {
                return false;
            }

            throw new ArgumentException("Argument Invalid");
        }

        /// <summary>
        /// Compares the name of each GriddingType value exactly; if nothing matches, including for
        /// null or an empty string, the result stays None.
        /// </summary>
        public static GriddingType GriddingTypeFromString(string typeStr)
        {
            GriddingType type = GriddingType.None;

            foreach (var t in Enum.GetValues(typeof(GriddingType)))
            {
                if (t.ToString() == typeStr)
                {
                    type = (GriddingType)t;
                }
            }

            return type;
        }

        /// <summary>
        /// Any string uint.TryParse rejects, such as "-1" or "", gives 0, so a result of 0 cannot
        /// be told apart from a failed parse.
        /// </summary>
        public static uint CoverterToUint(string value)
        {
            uint result;
            if (!uint.TryParse(value, out result))
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Parses in the current culture; for example, "4" gives 4.0, and an empty or unparsable
        /// string gives 0.0.
        /// </summary>
        public static double CoverterToDouble(string value)
        {
            double result;
            if (!double.TryParse(value, out result))
            {
                result = 0.0;
            }

            return result;
        }

        /// <summary>
        /// Works like GriddingTypeFromString, except that an unmatched name falls back to Bottom.
        /// </summary>
        public static MenuLocation MenuLocationFromString(string value)
        {
            MenuLocation mode = MenuLocation.Bottom;

            foreach (var t in Enum.GetValues(typeof(MenuLocation)))
            {
                if (t.ToString() == value)
                {
                    mode = (MenuLocation)t;
                }
            }

            return mode;
        }
        /// <summary>
        /// Needs exactly two comma-separated parts in the invariant culture; anything else, or a
        /// part that does not parse, gives 0 for that part or the whole point.
        /// </summary>
        internal static Point PointFromString(string value)
        {
            Point point = new Point();

            if (string.IsNullOrEmpty(value))
            {
                return point;
            }

            // For example, "12.5,40" gives (12.5, 40), while "abc" or "1,2,3" gives (0, 0).
            string[] point_array = value.Split(new char[] { ',' });
            if (point_array.Length == 2)
            {
                double xValue;
                if (!double.TryParse(point_array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out xValue))
                {
                    xValue = 0;
                }

                double yValue;
                if (!double.TryParse(point_array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out yValue))
                {
                    yValue = 0;
                }

                point.X = xValue;
                point.Y = yValue;
            }

            return point;
        }
    }

    public class DrawingAttributesFactory
    {
        /// <summary>
        /// A single instance shared by every caller: the setters and Initialize all change it, so a
        /// DrawingAttributes returned earlier changes along with them.
        /// </summary>
        private static readonly DrawingAttributes DrawingAttributes = new DrawingAttributes();


        public static double Width
        {
            get { return DrawingAttributes.Width; }
            set { DrawingAttributes.Width = value; }
        }

        public static double Height
        {
            get { return DrawingAttributes.Height; }
            set { DrawingAttributes.Height = value; }
        }

        public static Color Color
        {
            get { return DrawingAttributes.Color; }
            set { DrawingAttributes.Color = value; }
        }

        public static bool IsHighlighter
        {
            get { return DrawingAttributes.IsHighlighter; }
            set { DrawingAttributes.IsHighlighter = value; }
        }

        /// <summary>
        /// Sets the color and a square size from the pen, then picks the tip by pen type; a
        /// highlighter of size 8 becomes 8 wide and 4 tall with a rectangle tip, and any other pen
        /// type of size 8 becomes an 8 by 8 ellipse.
        /// </summary>
        public static DrawingAttributes Initialize(WritePen pen)
        {
            if (pen == null)
            {
                throw new ArgumentNullException("IPen is null");
            }

            DrawingAttributes.Color = pen.Color;
            DrawingAttributes.Width = pen.Size;
            DrawingAttributes.Height = pen.Size;

            if (pen.PenType == PenType.HighlighterPen)
            {
                DrawingAttributes.IsHighlighter = true;
                DrawingAttributes.StylusTip = StylusTip.Rectangle;
                // Runs after Height was set to the full size above, so it overrides that value for
                // highlighters only.
                DrawingAttributes.Height = pen.Size / 2;
            }
            else
            {
                DrawingAttributes.IsHighlighter = false;
                DrawingAttributes.StylusTip = StylusTip.Ellipse;
            }

            return DrawingAttributes;
        }
    }
}
