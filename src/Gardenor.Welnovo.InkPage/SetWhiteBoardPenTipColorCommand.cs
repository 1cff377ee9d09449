/*
 * Sets the whiteboard pen's tip colour from a string and copies it into the configuration. It then
 * rebuilds DrawingAttributes from the pen and raises TemplateChangedEvent so the style controls
 * repaint. As an irrevocable command it registers nothing for undo.
 */
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    internal class SetWhiteBoardPenTipColorCommand:IrrevocableCommand
    {
        readonly InkCanvasViewModel inkCanvasViewModel;
        public SetWhiteBoardPenTipColorCommand(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            var tipColor = Common.ColorFromString(parameter.ToString());

            // pen refers to the same object being modified, so it already holds the new
            // colour.
            var pen = inkCanvasViewModel.WhiteBoardPen;

            inkCanvasViewModel.WhiteBoardPen.Color = tipColor;
            inkCanvasViewModel.ConfiguretionModel.WhiteBoardPen.Color = tipColor;

            // Must follow the colour writes, since the attributes are built from the pen as it now
            // stands.
            inkCanvasViewModel.DrawingAttributes = DrawingAttributesFactory.Initialize(pen);
            TemplateChangedEvent.OnTemplateChanged(this, new TemplateChangedEventArgs(pen));
        }
    }
}
