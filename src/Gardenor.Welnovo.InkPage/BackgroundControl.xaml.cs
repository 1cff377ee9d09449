/*
 * Shows the current page background in a menu. On construction it copies the configured background
 * colour into the view model bound as DataContext. On load it marks, by control template, the
 * colour item whose brush matches that colour, and it marks whichever of the gridding, line or
 * no-gridding items matches the configured gridding type. Both steps read the static
 * InkCanvasControl.ViewModel, so that must be set before this control is built.
 */
using System.Windows;
using System.Windows.Controls;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Interaction logic for BackgroundControl.xaml
    /// </summary>
    public partial class BackgroundControl : UserControl
    {
        BackgroundViewModel viewModel;
        public BackgroundControl()
        {
            this.InitializeComponent();
            // DataContext has to hold a BackgroundViewModel once InitializeComponent returns;
            // otherwise the cast gives null and the next line throws.
            viewModel = this.DataContext as BackgroundViewModel;
            viewModel.Background = InkCanvasControl.ViewModel.ConfiguretionModel.Background.Color;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var selectedTemplate = this.FindResource("BackgroundSelectedMenuItemTempalte") as ControlTemplate;
            var defaultTemplate = this.FindResource("BackgroundMenuItemTempalte") as ControlTemplate;

            foreach (MenuItem item in backgroundMenu.Items)
            {
                // Items are matched by string form: a SolidColorBrush prints as its colour, e.g.
                // "#FFFFFFFF", so an item counts as selected only when its brush colour equals the
                // configured colour exactly, alpha included.
                if (InkCanvasControl.ViewModel.ConfiguretionModel.Background.Color.ToString() == item.Background.ToString())
                {
                    item.Template = selectedTemplate;
                }
                else
                {
                    item.Template = defaultTemplate;
                }
            }

            var defaultLINETemplate = this.FindResource("LineMenuItemTempalte") as ControlTemplate;
            var selectedLINETemplate = this.FindResource("LineSelectedMenuItemTempalte") as ControlTemplate;

            var gridingTempalte = this.FindResource("GridingMenuItemTempalte") as ControlTemplate;
            var gridingSelectedTempalte = this.FindResource("GridingSelectedMenuItemTempalte") as ControlTemplate;

            var griddingType = InkCanvasControl.ViewModel.ConfiguretionModel.Background.GriddingType;
            // The three checks are independent, so at most one of the gridding, line and none
            // items gets a selected template for a given GriddingType value.
            if (griddingType == GriddingType.Gridding)
            {
               gridingMenuItem.Template = gridingSelectedTempalte;
            }
            else
            {
                gridingMenuItem.Template = gridingTempalte;
            }

            if (griddingType == GriddingType.Line)
            {
                lineMenuItem.Template = selectedLINETemplate;
            }
            else
            {
                lineMenuItem.Template = defaultLINETemplate;
            }

            if (griddingType == GriddingType.None)
            {
                noneMenuItem.Template = selectedTemplate;
            }
            else
            {
                noneMenuItem.Template = defaultTemplate;
            }
            
        }
    }
}
