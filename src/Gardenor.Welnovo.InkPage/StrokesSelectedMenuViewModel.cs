/*
 * Backs the stroke selection menu with bindable submenu and visibility state and with recolour,
 * clone and delete commands. Each command is created anew whenever it is read, over the shared
 * InkCanvasControl.ViewModel, so that view model must exist first. The menu starts hidden, and
 * both setters notify even when the value is unchanged.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using Gardenor.Welnovo.InkPage.Annotations;

namespace Gardenor.Welnovo.InkPage
{
    public class StrokesSelectedMenuViewModel : NotifyPropertyChanged
    {
        private bool isSubmenuOpen;

        private Visibility visibility;

        public bool IsSubmenuOpen
        {
            get => isSubmenuOpen;
            set
            {
                isSubmenuOpen = value;
                OnPropertyChanged("IsSubmenuOpen");
            }
        }

        public Visibility Visibility
        {
            get => visibility;
            set
            {
                visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        public ICommand ChangeSelectedColor => new ChangeStrokeColorCommand(InkCanvasControl.ViewModel.InkPageInkCanvas);

        public ICommand Clone => new CloneCommand(InkCanvasControl.ViewModel);

        public ICommand Delete => new ClearSelectionCommand(InkCanvasControl.ViewModel);

        public StrokesSelectedMenuViewModel()
        {
            Visibility = Visibility.Hidden;
        }
    }
}
