/*
 * Defines the highlighter pen: yellow and size 15 by default, or a caller-given colour and size,
 * in both cases with the highlighter type and a rectangular tip.
 */
using System.Windows.Ink;
using System.Windows.Media;
using Gardenor.Welnovo.InkPage.Annotations;

namespace Gardenor.Welnovo.InkPage.Pens
{
    public class Highlighter : WritePen
    {
        public Highlighter()
        {
            Color = Colors.Yellow;
            Size = 15;
            PenType = PenType.HighlighterPen;
            StylusTip = StylusTip.Rectangle;
        }

        public Highlighter(Color color, double size) : base(color, size)
        {
            PenType = PenType.HighlighterPen;
            StylusTip = StylusTip.Rectangle;
        }
    }
}
