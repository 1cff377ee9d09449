/*
 * Adds one given stroke to the canvas and takes it off again on Uodo, keeping it in the stroke
 * field between the two.
 */
using System.Windows.Ink;

namespace Gardenor.Welnovo.InkPage
{
    internal class InsertStrokeCommand : RevocablerCommand
    {
        private InkPageInkCanvas inkPageInkCanvas;

        private Stroke stroke;

        public InsertStrokeCommand(InkPageInkCanvas inkCanvas)
        {
            this.inkPageInkCanvas = inkCanvas;
        }

        public override void Execute(object parameter)
        {
            this.Execute(parameter, false);
        }

        public override void Execute(object parameter, bool isUndo)
        {
            // A parameter that is not a Stroke ends the call before anything is registered.
            if (!(parameter is Stroke))
            {
                return;
            }

            // Registered before the check below, so a stroke already on the canvas still counts as
            // a step but is not added twice.
            UndoCommandList.Add(this, isUndo);
            this.stroke = parameter as Stroke;
            if (this.inkPageInkCanvas.Strokes.Contains(this.stroke)) return;
            this.inkPageInkCanvas.Strokes.Add(this.stroke);
        }
        public override void Uodo()
        {
            // If the stroke is no longer on the canvas, Uodo changes nothing and pushes nothing
            // for redo.
            if ((this.inkPageInkCanvas.Strokes.Count <= 0) || (!this.inkPageInkCanvas.Strokes.Contains(this.stroke)))
            {
                return;
            }

            this.inkPageInkCanvas.Strokes.Remove(this.stroke);
            UndoObjectStack.Push(this.stroke);
        }

    }
}
