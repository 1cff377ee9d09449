/*
 * Clears the whole canvas and can bring it back. Execute highlights only the pen button, switches
 * to ink input with fresh pen attributes, empties the selection, moves every stroke into
 * clearStrokes, saves the margin and then resets the margin, grid and stored canvas location. Uodo
 * moves the kept strokes back, restores the saved margin through the same repaint step and pushes
 * clearStrokes for RedoCommand. Strokes are moved, not copied, so the same Stroke objects return
 * on Uodo.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 清空命令类。
    /// </summary>
    internal class ClearCommand : RevocablerCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;
        private readonly MenuViewModel menuViewModel;

        /// <summary>
        /// Margin in force before the last clear; Uodo hands it back to RepaintInkCanvas.
        /// </summary>
        private Thickness margin;

        private StrokeCollection clearStrokes = new StrokeCollection();
        private TranslateTransform translateTransform = new TranslateTransform();

        /// <summary>
        /// 初始化一个ClearCommand实例。
        /// </summary>
        /// <param name="inkCanvasViewModel"></param>
        /// <param name="menuViewModel"></param>
        public ClearCommand(InkCanvasViewModel inkCanvasViewModel, MenuViewModel menuViewModel)
        {
            this.inkCanvasViewModel = inkCanvasViewModel;
            this.menuViewModel = menuViewModel;
        }

        /// <summary>
        /// 清空界面。
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            this.Execute(parameter, false);
        }

        /// <summary>
        /// 清空界面。
        /// </summary>
        /// <param name="isUndo">是否属于Undo的状态。</param>
        public override void Execute(object paramter, bool isUndo)
        {
            this.menuViewModel.WhitePenBackground = Common.SelectedBackgroundColor;
            this.menuViewModel.EraserBackground = Common.DefaultBackgroundColor;
            this.menuViewModel.HighlighterBackground = Common.DefaultBackgroundColor;
            this.menuViewModel.SelectBackground = Common.DefaultBackgroundColor;

            this.inkCanvasViewModel.InputMode = InkCanvasInputMode.Ink;
            this.inkCanvasViewModel.DrawingAttributes = DrawingAttributesFactory.Initialize(this.inkCanvasViewModel.WhiteBoardPen);
            this.inkCanvasViewModel.InkPageInkCanvas.SelectionStrokes.Clear();
            // The strokes leave the canvas collection and live only in clearStrokes until Uodo
            // moves them back.
            this.ForeachCollection(this.inkCanvasViewModel.Strokes, this.clearStrokes);

            // Saved before the repaint below overwrites Margin; the repaint uses margin (0, 0,
            // -ScreenWidth, -2 × ScreenHeight), so the stored canvas location becomes (0, 0).
            this.margin = this.inkCanvasViewModel.Margin;

            //清空界面以及图片重绘位置。
            this.RepaintInkCanvas(new Thickness(0, 0, -Common.ScreenWidth, -Common.ScreenHeight * 2), 0, 0);

            // Execute never reads its parameter, so a redo clears whatever strokes the canvas
            // holds at that moment.
            UndoCommandList.Add(this, isUndo);
        }

        public override void Uodo()
        {
            // When the clear removed no strokes, Uodo leaves the canvas and margin as they are and
            // pushes nothing onto UndoObjectStack.
            if (this.clearStrokes.Count <= 0)
            {
                return;
            }

            // The destination is emptied first, so strokes drawn on the canvas after the clear are
            // dropped when the cleared ones come back.
            this.ForeachCollection(this.clearStrokes, this.inkCanvasViewModel.Strokes);

            //撤销后显示了Clear前的界面，包括InkCanvas的margin的恢复。
            this.RepaintInkCanvas(this.margin, this.translateTransform.X, this.translateTransform.Y);

            UndoObjectStack.Push(this.clearStrokes);
        }

        /// <summary>
        /// 遍历StrokeCollection类的内容到另一个StrokeCollection对象中，并清空原StrokeCollection中的内容。
        /// </summary>
        /// <param name="sourceStroke"></param>
        /// <param name="destStrokes"></param>
        private void ForeachCollection(StrokeCollection sourceStroke, StrokeCollection destStrokes)
        {
            // Emptying the destination first means it ends up holding only the source's strokes,
            // in their original order.
            destStrokes.Clear();
            foreach (var eachStroke in sourceStroke)
            {
                destStrokes.Add(eachStroke);
            }
            // The source is emptied last, after enumeration has finished, so each stroke ends up
            // in exactly one of the two collections.
            sourceStroke.Clear();
        }

        /// <summary>
        /// 显示Clear前后的界面，并配置inkCanvasLocation的值。
        /// </summary>
        /// <param name="margin">InkCanvas的边界距离。</param>
        /// <param name="translateX">InkCanvas内图片偏移量X值。</param>
        /// <param name="translateY">InkCanvas内图片偏移量Y值。</param>
        private void RepaintInkCanvas(Thickness margin, double translateX, double translateY)
        {
            this.inkCanvasViewModel.Margin = margin;

            GriddingManager griddingManager = new GriddingManager(this.inkCanvasViewModel.InkPageInkCanvas);
            // A new GriddingManager is made on each repaint and redraws the grid type stored in
            // the configuration after the margin change.
            griddingManager.DrawGridding(this.inkCanvasViewModel.ConfiguretionModel.Background.GriddingType);

            // The stored location is the new margin's left and top, so a zero margin gives (0, 0).
            this.inkCanvasViewModel.ConfiguretionModel.InkCanvasLocation = new Point(this.inkCanvasViewModel.Margin.Left, this.inkCanvasViewModel.Margin.Top); ;
        }
    }
}
