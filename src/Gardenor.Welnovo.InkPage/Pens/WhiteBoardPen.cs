/*
 * Defines the whiteboard pen, red and size 6 by default or a given colour and size, tagged with
 * the whiteboard pen type; the tip is left as WritePen sets it.
 */
using System.Windows.Media;
using Gardenor.Welnovo.InkPage.Annotations;

namespace Gardenor.Welnovo.InkPage.Pens
{
    public class WhiteBoardPen : WritePen
    {
        public WhiteBoardPen()
        {
            Color = Colors.Red;
            Size = 6;
            PenType = PenType.WhiteBoardPen;
        }

        public WhiteBoardPen(Color color, double size) : base(color, size)
        {
            PenType = PenType.WhiteBoardPen;
        }
    }
}
