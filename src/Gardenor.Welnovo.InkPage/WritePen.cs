/*
 * Plain pen settings: color, size, tip shape, an enabled flag and the pen type.
 */
using System.Windows.Ink;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    public class WritePen
    {
        public Color Color { get; set; }

        public double Size { get; set; }

        public StylusTip StylusTip { get; set; }

        public bool IsEnabled { get; set; }

        public Pens.PenType PenType { get; set; }

        public WritePen()
        {
            IsEnabled = true;
            PenType = Pens.PenType.None;
            StylusTip = StylusTip.Ellipse;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves IsEnabled false, and StylusTip and
        /// PenType at their enum defaults.
        /// </summary>
        public WritePen(Color color, double size)
        {           
            Color = color;
            Size = size;
        }
    }
}
