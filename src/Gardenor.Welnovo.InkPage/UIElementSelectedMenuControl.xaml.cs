/*
 * Code-behind that loads the control's XAML and keeps its DataContext as a
 * StrokesSelectedMenuViewModel, which is null when the context is unset or of another type.
 */
using System.Windows.Controls;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// UIElementSelectedMenuControl.xaml 的交互逻辑
    /// </summary>
    public partial class UIElementSelectedMenuControl : UserControl
    {
        StrokesSelectedMenuViewModel viewModel;

        public UIElementSelectedMenuControl()
        {
            InitializeComponent();

            viewModel = this.DataContext as StrokesSelectedMenuViewModel;
        }
    }
}
