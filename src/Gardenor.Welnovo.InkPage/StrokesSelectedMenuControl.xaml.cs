/*
 * Hosts the menu shown for selected strokes and exposes its XAML-created view model. Clicking the
 * change-colour item flips IsSubmenuOpen, so a click opens the colour submenu when it is closed
 * and closes it when it is open.
 */
using System.Windows;
using System.Windows.Controls;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 笔迹被选中菜单
    /// </summary>
    public partial class StrokesSelectedMenuControl : UserControl
    {
        public StrokesSelectedMenuViewModel ViewModel { get; private set; }
        /// <summary>
        /// 笔迹被选中菜单构造函数
        /// </summary>
        public StrokesSelectedMenuControl()
        {
            InitializeComponent();
            ViewModel = DataContext as StrokesSelectedMenuViewModel;
        }

        private void ChangeColorMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.IsSubmenuOpen)
            {
                ViewModel.IsSubmenuOpen = false;
            }
            else
            {
                ViewModel.IsSubmenuOpen = true;
            }
        }
    }
}
