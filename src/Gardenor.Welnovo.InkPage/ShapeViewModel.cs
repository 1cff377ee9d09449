/*
 * Exposes a shape-insertion command built over the shared ink canvas and menu view models, created
 * anew on each read.
 */
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using Gardenor.Welnovo.InkPage.Annotations;

namespace Gardenor.Welnovo.InkPage
{
    public class ShapeViewModel : NotifyPropertyChanged
    {
        public ICommand InsertShape => new InsertGemoetryCommand(InkCanvasControl.ViewModel, MenuControl.MenuViewModel);
    }
}
