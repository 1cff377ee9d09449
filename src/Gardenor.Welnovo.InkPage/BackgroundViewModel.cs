/*
 * Holds the page background brush for binding and hands out the commands that act on it. The
 * setter raises a change notice only when a different brush object is assigned. Each command
 * getter builds a new command bound to the canvas view model that InkCanvasControl publishes
 * statically.
 */
using System.Windows.Media;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 背景设置视图模型
    /// </summary>
    public class BackgroundViewModel : NotifyPropertyChanged
    {
        private Brush background = Brushes.White;//背景色

        /// <summary> 
        /// 背景色
        /// </summary>
        public Brush Background
        {
            get => background;
            set
            {
                if (background == value) { return; }
                background = value;
                OnPropertyChanged("Background");
            }
        }

        /// <summary>
        /// 改变背景色命令
        /// </summary>
        public ICommand ChangeBackground
        {
            get => new ChangeBackgroundCommand(InkCanvasControl.ViewModel, this);
        }

        /// <summary>
        /// 设置背景命令
        /// </summary>
        public ICommand SetGridding
        {
            get => new SetGriddingCommand(InkCanvasControl.ViewModel);
        }
    }
}
