/*
 * Saves the configuration, the strokes and the canvas images, in that order, before hiding the
 * home window and clearing its Shown flag.
 */
namespace Gardenor.Welnovo.InkPage
{
    internal class CloseCommand : IrrevocableCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;

        public CloseCommand(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            ConfiguretionManager.SaveData(this.inkCanvasViewModel.ConfiguretionModel);
            new SaveStrokesToStream().Save(this.inkCanvasViewModel.Strokes);
            new SaveImage().Save(this.inkCanvasViewModel.InkPageInkCanvas);

            App.HomeWindow.Hide();
            App.HomeWindow.ViewModel.Shown = false;
        }
    }
}
