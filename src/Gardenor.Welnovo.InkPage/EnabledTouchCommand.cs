/*
 * Toggles touch input on the canvas and shows the touch menu button as selected or unselected to
 * match.
 */
namespace Gardenor.Welnovo.InkPage
{
   internal class EnabledTouchCommand:IrrevocableCommand
    {
        private InkCanvasViewModel inkCanvasViewModel;
        private MenuViewModel menuViewModel;

        public EnabledTouchCommand(InkCanvasViewModel viewModel,MenuViewModel menuViewModel)
        {
            this.inkCanvasViewModel = viewModel;
            this.menuViewModel = menuViewModel;
        }

        public override void Execute(object parameter)
        {
            bool enabled = false;
            // Both branches overwrite the initial false: touch on turns it off with the default
            // colour, touch off turns it on with the selected colour.
            if (this.inkCanvasViewModel.IsEnabledTouch)
            {
                enabled = false;
                this.menuViewModel.TouchBackground = Common.DefaultBackgroundColor;
            }
            else
            {
                enabled = true;
                this.menuViewModel.TouchBackground = Common.SelectedBackgroundColor;
            }
            this.inkCanvasViewModel.IsEnabledTouch = enabled;
        }
    }
}
