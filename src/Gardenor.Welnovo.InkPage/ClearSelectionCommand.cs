/*
 * Removes the strokes and images currently selected on the ink canvas as an undoable command. A
 * fresh run captures the selection into fields. A replay with isUndo set to true reuses those
 * captured items instead of whatever is selected at that moment. Each run registers the command
 * with UndoCommandList, and Uodo puts the captured items back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示清除选定的笔画的命令对象.
    /// </summary>
    internal class ClearSelectionCommand : RevocablerCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;

        /// <summary>
        /// These hold the strokes and UI elements from the last capture, and Uodo restores exactly
        /// these.
        /// </summary>
        private StrokeCollection currentStrokes = new StrokeCollection();

        private List<UIElement> selectionUIElements = new List<UIElement>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ClearSelectionCommand"/> class
        /// 初始化 <see cref="ClearSelectionCommand"/>的新实例
        /// </summary>
        /// <param name="viewModel"> 绘图控件的 ViewModel 对象.</param>
        public ClearSelectionCommand(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        /// <inheritdoc/>
        public override void Execute(object parameter)
        {
            this.Execute(parameter, false);
        }

        /// <inheritdoc/>
        public override void Execute(object paramter, bool isUndo)
        {
            // Only a fresh run captures the selection; a replay works on the items stored earlier.
            if (!isUndo)
            {
                this.currentStrokes = this.inkCanvasViewModel.InkPageInkCanvas.SelectionStrokes;

            this.selectionUIElements = this.inkCanvasViewModel.InkPageInkCanvas.SelectionUIElments;
            }

            // Items that are no longer on the canvas are skipped instead of removed.
            foreach (Stroke stroke in this.currentStrokes)
            {
                if (this.inkCanvasViewModel.Strokes.Contains(stroke))
                {
                    this.inkCanvasViewModel.Strokes.Remove(stroke);
                }
            }

            foreach (var uiElement in this.selectionUIElements)
            {

                var image = uiElement as InkPageImage;
                if (this.inkCanvasViewModel.InkPageInkCanvas.Children.Contains(image))
                {
                    this.inkCanvasViewModel.InkPageInkCanvas.Children.Remove(image);
                }

            }

            this.inkCanvasViewModel.HideSelectionMenuControl();

            // isUndo is passed through, so a replay leaves the redo list intact while a fresh
            // deletion clears it.
            UndoCommandList.Add(this, isUndo);
        }

        /// <inheritdoc/>
        public override void Uodo()
        {
            // Only items missing from the canvas are added back, so an item that is already
            // present is not added twice.
            foreach (Stroke stroke in this.currentStrokes)
            {
                if (!this.inkCanvasViewModel.Strokes.Contains(stroke))
                {
                    this.inkCanvasViewModel.Strokes.Add(stroke);
                }
            }

            foreach (var uiElement in this.selectionUIElements)
            {

                var image = uiElement as InkPageImage;
                if (!this.inkCanvasViewModel.InkPageInkCanvas.Children.Contains(image))
                {
                    this.inkCanvasViewModel.InkPageInkCanvas.Children.Add(image);
                }

            }

            UndoObjectStack.Push(null);
        }
    }
}
