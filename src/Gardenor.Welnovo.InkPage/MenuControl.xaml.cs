/*
 * Publishes the menu's XAML-set view model through a static property so other code can reach it;
 * it is null if the DataContext is not a MenuViewModel.
 */
using System.Windows.Controls;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 左下角菜单栏
    /// </summary>
    public partial class MenuControl : UserControl
    {
        internal static MenuViewModel MenuViewModel { get; private set; }

        /// <summary>
        /// 左下角菜单栏构造函数
        /// </summary>
        public MenuControl()
        {
            InitializeComponent();
            MenuViewModel = DataContext as MenuViewModel;
        }
    }
}
