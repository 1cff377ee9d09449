using System.ComponentModel;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged so the views' bindings follow the setters.
    /// </summary>
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

// Imported by the view models and pens; nothing in it is used.
namespace Gardenor.Welnovo.InkPage.Annotations
{
}
