/*
 * Same flow as the color command, but for the highlighter tip size, which is stored in both the
 * live pen and the configuration.
 */
using System.Windows.Ink;

namespace Gardenor.Welnovo.InkPage
{
    class SetHighlighterTipSizeCommand : IrrevocableCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;

        public SetHighlighterTipSizeCommand(InkCanvasViewModel viewModel)
        {
            inkCanvasViewModel = viewModel;
        }
        public override void Execute(object parameter)
        {
            uint width = 0;
            // Text that is not a whole non-negative number falls back to 0. For example, "12"
            // gives 12, while "-3" or "12.5" gives 0.
            if (!uint.TryParse(parameter.ToString(), out width))
                width = 0;
            
            var pen = inkCanvasViewModel.HighlighterPen;

            inkCanvasViewModel.HighlighterPen.Size = width;
            inkCanvasViewModel.ConfiguretionModel.Highlighter.Size = width;
            inkCanvasViewModel.DrawingAttributes = DrawingAttributesFactory.Initialize(pen);
            TemplateChangedEvent.OnTemplateChanged(this, new TemplateChangedEventArgs(pen));
        }
    }
}
