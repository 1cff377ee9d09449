using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Ink;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Raised by InkPageInkCanvas.Select with the strokes and elements that make up the new
    /// selection.
    /// </summary>
    public class InkPageInkCanvasSelectionChangingEventArgs : CancelEventArgs
    {
        public StrokeCollection Strokes { get; }

        public IEnumerable<UIElement> UIElements { get; }

        public InkPageInkCanvasSelectionChangingEventArgs(StrokeCollection strokes, IEnumerable<UIElement> uIElements)
        {
            this.Strokes = strokes;
            this.UIElements = uIElements;
        }
    }
}
