/*
 * Plain values for an InkCanvas: input mode, drawing attributes, strokes, background, margin, and
 * switches for touch, shape insertion and manipulation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    public class InkCanvasModel
    {
        public InkCanvasInputMode InputMode { get; set; }

        public DrawingAttributes DrawingAttributes { get; set; }

        public StrokeCollection Strokes { get; set; }

        public Brush Background { get; set; }

        public Thickness Margin { get; set; }

        public bool TouchEnabled { get; set; }

        public bool InsertShapeEnabled { get; set; }

        public bool IsManipulationEnabled { get; set; }
    }
}
