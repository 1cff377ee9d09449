/*
 * Exposes a delete command for selected elements, built anew on each read.
 */
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    public class UIElementSelectedMenuViewModel
    {
        public ICommand DeleteUIElement => new ClearSelectionCommand(InkCanvasControl.ViewModel);
    }
}
