/*
 * Duplicates the selected strokes beside the selection and lets Uodo take the copies away again.
 * With a null parameter, Execute deep-copies every selected stroke, shifts the set left by its
 * width plus 10 and adds it to the canvas; a non-null parameter, the collection RedoCommand passes
 * back, is re-added unchanged. Every run pushes the added collection onto strokesStack and Uodo
 * pops from it, so repeated clones are undone newest first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 克隆命令，用于克隆笔画，克隆的内容会位于原始内容的左侧。
    /// </summary>
    internal class CloneCommand : RevocablerCommand
    {
        private InkCanvasViewModel inkCanvasViewModel;

        /// <summary>
        /// Holds one collection per Execute; Uodo pops the newest.
        /// </summary>
        private Stack<StrokeCollection> strokesStack = new Stack<StrokeCollection>();
        private StrokeCollection cloneStrokes = new StrokeCollection();

        /// <summary>
        /// 初始化CloneCommand的实例。
        /// </summary>
        /// <param name="viewModel"></param>
        public CloneCommand(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            this.Execute(parameter, false);
        }

        public override void Execute(object paramter, bool isUndo)
        {
            if (paramter == null)
            {
                //变换矩阵，用于纠正克隆出的笔画。
                Matrix matrix = new Matrix();

   
                #region ---将克隆的笔画结合为集合，然后首尾相连 --- 

                StrokeCollection strokeCollection = new StrokeCollection();

                foreach (var eachStroke in this.inkCanvasViewModel.InkPageInkCanvas.SelectionStrokes)
                {
                    // Points and drawing attributes are cloned, so reshaping or recolouring a copy
                    // leaves the original stroke unchanged.
                    Stroke cloneStroke = new Stroke(eachStroke.StylusPoints.Clone(), eachStroke.DrawingAttributes.Clone());
                    strokeCollection.Add(cloneStroke);
                }
                System.Windows.Rect rect = strokeCollection.GetBounds();
                // For a selection 200 wide the copies move by -210, so their right edge sits 10 to
                // the left of the original's left edge.
                matrix.Translate(-(rect.Width + 10), 0);
                strokeCollection.Transform(matrix, false);
                this.inkCanvasViewModel.Strokes.Add(strokeCollection);
                cloneStrokes = strokeCollection;

                #endregion
            }
            else
            {
                // Any parameter that is not a StrokeCollection leaves cloneStrokes as it was, and
                // that last collection is added again.
                if (paramter is StrokeCollection)
                    this.cloneStrokes = paramter as StrokeCollection;
                this.inkCanvasViewModel.Strokes.Add(this.cloneStrokes);
            }

            this.strokesStack.Push(this.cloneStrokes);

            UndoCommandList.Add(this, isUndo);
        }

        public override void Uodo()
        {
            // An empty stack means nothing cloned is left to take away, so Uodo ends without
            // pushing anything for redo.
            if (this.strokesStack.Count <= 0)
            {
                return;
            }

            this.cloneStrokes = this.strokesStack.Pop();

            foreach (var eachStroke in this.cloneStrokes)
            {
                //在克隆的Stroke之后作修改绘制内容操作的，会在Undo时取消修改的Stroke，并显示Undo前状态
                if (this.inkCanvasViewModel.Strokes.Contains(eachStroke))
                {
                    this.inkCanvasViewModel.Strokes.Remove(eachStroke);
                }

                // A copy may still be selected after being removed from the canvas, so it is also
                // taken out of the selection.
                if (this.inkCanvasViewModel.InkPageInkCanvas.SelectionStrokes.Contains(eachStroke))
                {
                    this.inkCanvasViewModel.InkPageInkCanvas.SelectionStrokes.Remove(eachStroke);
                }
            }

            //取消克隆后，SelectionMenu控件将被隐藏。
            if (this.inkCanvasViewModel.InkPageInkCanvas.SelectionStrokes.Count == 0)
            {
                this.inkCanvasViewModel.HideSelectionMenuControl();
            }

            // RedoCommand passes this collection back to Execute, which re-adds the same copies.
            UndoObjectStack.Push(this.cloneStrokes);
        }
    }
}
