/*
 * Empties the whiteboard after the user confirms in a message box, then returns the page, view
 * transform, menu, saved image settings and undo and redo history to their starting state. When
 * the canvas has neither strokes nor child elements, nothing happens and no prompt is shown.
 */
using System.Windows;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示清空白板的命令对象.
    /// </summary>
    internal sealed class ClearCanvasCommand : IrrevocableCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;
        private readonly MenuViewModel menuViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClearCanvasCommand"/> class.
        /// </summary>
        /// <param name="inkCanvasViewModel">绘图控件的 ViewModel 对象.</param>
        /// <param name="menuViewModel">菜单控件的 ViewModel 对象.</param>
        public ClearCanvasCommand(InkCanvasViewModel inkCanvasViewModel, MenuViewModel menuViewModel)
        {
            this.inkCanvasViewModel = inkCanvasViewModel;

            this.menuViewModel = menuViewModel;
        }

        /// <inheritdoc/>
        public override void Execute(object parameter)
        {
            if (this.inkCanvasViewModel.Strokes.Count <= 0 && this.inkCanvasViewModel.InkPageInkCanvas.Children.Count <= 0)
            {
                return;
            }

            // Both message texts come from the home window's resources, and any answer other than
            // OK leaves everything untouched.
            if (MessageBox.Show(App.HomeWindow.FindResource("ClearCanvas").ToString(), App.HomeWindow.FindResource("Notice").ToString(), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // Child elements, such as images inserted by ScreenshotCommand, are removed along
                // with the ink strokes.
                this.inkCanvasViewModel.InkPageInkCanvas.Children.Clear();

                this.inkCanvasViewModel.Strokes.Clear();

                // 设置数据模型
                this.inkCanvasViewModel.InputMode = InkCanvasInputMode.Ink;

                // 默认为白板
                this.inkCanvasViewModel.DrawingAttributes = DrawingAttributesFactory.Initialize(this.inkCanvasViewModel.WhiteBoardPen);

                this.inkCanvasViewModel.InkPageInkCanvas.SelectionStrokes.Clear();

                // The identity matrix drops any scroll offset and zoom, and the margin is reset;
                // on a 1920 by 1080 screen it becomes 0, 0, -1920, -2160.
                this.inkCanvasViewModel.InkPageInkCanvas.RenderTransform = new MatrixTransform(new Matrix(1, 0, 0, 1, 0, 0));
                this.inkCanvasViewModel.Margin = new Thickness(0, 0, -Common.ScreenWidth, -Common.ScreenHeight * 2);
                this.inkCanvasViewModel.HideSelectionMenuControl();

                // The page navigation buttons on the home window are reset together with the
                // transform.
                App.HomeWindow.ViewModel.PageUpButtonVisibility = Visibility.Visible;
                App.HomeWindow.ViewModel.PageDownButtonVisibility = Visibility.Hidden;

                //设置背景
                this.menuViewModel.WhitePenBackground = Common.SelectedBackgroundColor;
                this.menuViewModel.EraserBackground = Common.DefaultBackgroundColor;
                this.menuViewModel.HighlighterBackground = Common.DefaultBackgroundColor;

                this.menuViewModel.SelectBackground = Common.DefaultBackgroundColor;

                // Stored image configuration is cleared. Both history lists are then emptied so
                // that no undo or redo can refer to strokes or images of the cleared page;
                // UndoCommandList.Clear does not touch the redo list, so both calls are needed.
                SaveImageConfigure.ClearAll();

                //清空撤销列表
                UndoCommandList.Clear();

                //清空重做列表
                RedoCommandList.Clear();

           
            }
        }
    }
}
