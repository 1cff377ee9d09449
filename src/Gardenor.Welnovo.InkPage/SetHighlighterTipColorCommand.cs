/*
 * Applies a new highlighter color given as a string. It updates the live highlighter pen and the
 * stored configuration, rebuilds the canvas DrawingAttributes from that pen, then announces the
 * change through TemplateChangedEvent.
 */
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    internal class SetHighlighterTipColorCommand : IrrevocableCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;

        public SetHighlighterTipColorCommand(InkCanvasViewModel viewModel)
        {
            inkCanvasViewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            // parameter must not be null, because ToString is called on it directly.
            var newColor = Common.ColorFromString(parameter.ToString());

            // pen is the same object that gets updated next, not a snapshot, so it carries the
            // new color.
            var pen = inkCanvasViewModel.HighlighterPen;
                              
            inkCanvasViewModel.HighlighterPen.Color = newColor;
            inkCanvasViewModel.ConfiguretionModel.Highlighter.Color = newColor;
            inkCanvasViewModel.DrawingAttributes = DrawingAttributesFactory.Initialize(pen);
            TemplateChangedEvent.OnTemplateChanged(this, new TemplateChangedEventArgs(pen));
        }
    }
}
