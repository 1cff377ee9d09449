/*
 * Sets the canvas background to a colour given as the parameter's string form, and lets Uodo put
 * the earlier one back. Execute keeps the brush currently on the BackgroundViewModel, writes a new
 * solid brush to both the configuration model and the view model, registers itself in
 * UndoCommandList, then redraws the gridding over the new colour. Uodo writes the kept brush back
 * to both places, redraws the gridding and pushes the brush it had applied onto UndoObjectStack
 * for RedoCommand.
 */
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 修改背景的命令。
    /// </summary>
    internal class ChangeBackgroundCommand : RevocablerCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;
        private readonly BackgroundViewModel backgroundViewModel;
        private GriddingManager griddingManager;

        private Brush previousBackground;
        private Brush background;

        /// <summary>
        /// 初始化一个ChangeBackgroundCommand的实例。
        /// </summary>
        /// <param name="viewModel"></param>
        public ChangeBackgroundCommand(InkCanvasViewModel viewModel, BackgroundViewModel backgroundViewModel)
        {
            inkCanvasViewModel = viewModel;
            this.backgroundViewModel = backgroundViewModel;
            // One GriddingManager is made per command and bound to the canvas the view model holds
            // at construction.
            this.griddingManager = new GriddingManager(this.inkCanvasViewModel.InkPageInkCanvas);
        }

        /// <summary>
        /// 把第一个参数作为背景颜色，给InkCanvas的样式。
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            this.Execute(parameter, false);
        }
        /// <summary>
        /// 修改Background
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter, bool isUndo)
        {
            Color textBrushColor = Common.ColorFromString(parameter.ToString());

            // Read before the new brush is written, so Uodo returns to exactly what was showing
            // before this run.
            this.previousBackground = this.backgroundViewModel.Background;
            this.background = new SolidColorBrush(textBrushColor);

            this.inkCanvasViewModel.ConfiguretionModel.Background.Color = this.background;
            this.backgroundViewModel.Background = this.background;

            UndoCommandList.Add(this, isUndo);

            this.griddingManager.DrawGridding(this.inkCanvasViewModel.ConfiguretionModel.Background.GriddingType);
        }
        /// <summary>
        /// 恢复背景点击前的Background。
        /// </summary>
        public override void Uodo()
        {
            this.backgroundViewModel.Background = this.previousBackground;
            this.inkCanvasViewModel.ConfiguretionModel.Background.Color = this.previousBackground;
            this.griddingManager.DrawGridding(this.inkCanvasViewModel.ConfiguretionModel.Background.GriddingType);
            // RedoCommand pops this brush and passes it back to Execute, which rebuilds the colour
            // from its string form.
            UndoObjectStack.Push(this.background);
        } 
    }
}
