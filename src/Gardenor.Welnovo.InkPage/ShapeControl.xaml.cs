/*
 * Keeps a reference to the ShapeViewModel that XAML sets as DataContext. The cast follows
 * InitializeComponent, which assigns the DataContext, and gives null for any other type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// ShapeControl.xaml 的交互逻辑
    /// </summary>
    public partial class ShapeControl : UserControl
    {
        /// <summary>
        /// 图形控件ViewModel
        /// </summary>
        private ShapeViewModel shapeViewModel;

        /// <summary>
        /// 图形控件构造函数
        /// </summary>
        public ShapeControl()
        {
            InitializeComponent();
            shapeViewModel = DataContext as ShapeViewModel;
        }
    }
}
