/*
 * Records a move or resize of the current selection so it can be undone and redone. Execute stores
 * the selection's previous rectangle, and on its first run also keeps the selected strokes and UI
 * elements. TransformRect maps their current bounds onto the stored rectangle, applies that matrix
 * to the strokes and InkPageImage elements, selects them again and returns the bounds they had
 * before mapping. Uodo pushes that returned rectangle, so a redo maps them back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Selection内的Stroke改变类。
    /// </summary>
    internal class SelectionChangedCommand : RevocablerCommand
    {
        private readonly InkPageInkCanvas inkPageInkCanvas;

        private Rect oldRect;
        private StrokeCollection selectionStrokes = new StrokeCollection();
        private List<UIElement> selectionUIElements = new List<UIElement>();

        public SelectionChangedCommand(InkPageInkCanvas inkCanvas)
        {
            this.inkPageInkCanvas = inkCanvas;
        }

        public override void Execute(object parameter)
        {
            this.Execute(parameter, false);
        }

        public override void Execute(object parameter, bool isUndo)
        {
            // The parameter must be a Rect; the cast throws otherwise.
            this.oldRect = (Rect)parameter;

            if (isUndo)
            {
                // On redo the parameter is where the selection stood before the undo; the
                // selection moves there, and the bounds it left become oldRect, so the next undo
                // returns to them.
                this.oldRect = this.TransformRect();
            }
            else
            {
                this.selectionStrokes = this.inkPageInkCanvas.SelectionStrokes;
                this.selectionUIElements = this.inkPageInkCanvas.SelectionUIElments;
            }

            UndoCommandList.Add(this, isUndo);
        }

        public override void Uodo()
        {
            UndoObjectStack.Push(this.TransformRect());
        }

        /// <summary>
        /// 笔画转换方法。
        /// </summary>
        /// <returns>返回选择控件中原来的位置。</returns>
        private Rect TransformRect()
        {
            // The current bounds are the mapping source, so bounds (0, 0, 100, 50) mapped to an
            // oldRect of (10, 10, 200, 100) move by 10 and double in size.
            Rect selectionRect = this.inkPageInkCanvas.GetSelectionRect(this.selectionStrokes, this.selectionUIElements);
            Matrix maxtrix = InkPageInkCanvas.MapRectToRect(selectionRect, this.oldRect);

            this.selectionStrokes.Transform(maxtrix, false);
            foreach (UIElement element in this.selectionUIElements)
            {
                // Only InkPageImage elements are moved; any other selected element stays where it
                // is.
                if(element is InkPageImage)
                    (element as InkPageImage).Transform(maxtrix);
            }

            // Selecting again makes the selection frame follow the moved content.
            this.inkPageInkCanvas.Select(this.selectionStrokes, this.selectionUIElements);

            return selectionRect;
        }
    }
}
