/*
 * Carries the selection bounds before and after a move or resize step to the InkPageInkCanvas
 * editing events. It derives from CancelEventArgs, and setting NewRect stores the rect given.
 */
using System.ComponentModel;
using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    public class InkPageInkCanvasSelectionEditingEventArgs : CancelEventArgs
    {
        public Rect OldRect { get; }
        private Rect newRect;
        public Rect NewRect
        {
            get
            {
                return newRect;
            }
            set
            {
                this.newRect = value;
                InkPageInkCanvas.MapRectToRect(this.OldRect, this.newRect);
            }
        }

        public InkPageInkCanvasSelectionEditingEventArgs(Rect oldRect, Rect newRect)
        {
            this.OldRect = oldRect;
            this.NewRect = newRect;
        }
    }
}
