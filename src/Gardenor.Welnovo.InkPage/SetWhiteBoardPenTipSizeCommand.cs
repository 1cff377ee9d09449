/*
 * Sets the white board pen's tip size from a command parameter and writes it to both the pen and
 * the configuration model. It then rebuilds the canvas drawing attributes from the pen and raises
 * TemplateChangedEvent with the pen.
 */
namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示设置白板笔笔头大小的命令对象.
    /// </summary>
    internal class SetWhiteBoardPenTipSizeCommand : IrrevocableCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetWhiteBoardPenTipSizeCommand"/> class.
        /// </summary>
        /// <param name="viewModel">绘图控件的 ViewModel 对象.</param>
        public SetWhiteBoardPenTipSizeCommand(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        /// <inheritdoc/>
        public override void Execute(object parameter)
        {
            uint result = 0;

            // The parameter's text must parse as an unsigned integer; "8" gives 8, while "-3",
            // "2.5" or "abc" all give 0.
            if (!uint.TryParse(parameter.ToString(), out result))
            {
                result = 0;
            }

            WritePen pen = this.inkCanvasViewModel.WhiteBoardPen;

            this.inkCanvasViewModel.WhiteBoardPen.Size = result;
            this.inkCanvasViewModel.ConfiguretionModel.WhiteBoardPen.Size = result;

            this.inkCanvasViewModel.DrawingAttributes = DrawingAttributesFactory.Initialize(pen);

            TemplateChangedEvent.OnTemplateChanged(this, new TemplateChangedEventArgs(pen));
        }
    }
}
