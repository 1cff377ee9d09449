/*
 * Highlights, by swapping control templates, the colour button and size button that match the
 * highlighter's colour and size. On load it subscribes to the static TemplateChangedEvent and
 * paints from the saved highlighter configuration; on unload it unsubscribes. Later
 * template-change events repaint from the colour and size they carry, whichever pen raised them.
 */
using Gardenor.Welnovo.InkPage.Pens;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Interaction logic for HighlighterStyleControl.xaml
    /// </summary>
    public partial class HighlighterStyleControl : UserControl
    {
        /// <summary>
        /// The static event is subscribed while the control is loaded, so an unloaded control is
        /// not kept referenced.
        /// </summary>
        public HighlighterStyleControl()
        {
            this.InitializeComponent();
            this.Unloaded += UserControl_Unloaded;
        }

        private void TemplateChangedEvent_TemplateChanged(object sender, TemplateChangedEventArgs e)
        {
            TemplateChange(e.TipColor, e.Size);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TemplateChangedEvent.TemplateChanged += TemplateChangedEvent_TemplateChanged;
            // The view model or the highlighter configuration may be absent at load; in that case
            // nothing is marked until the first event arrives.
            if (InkCanvasControl.ViewModel != null)
            {
                var highlighter = InkCanvasControl.ViewModel.ConfiguretionModel.Highlighter;
                if (highlighter != null)
                {
                    TemplateChange(highlighter.Color, highlighter.Size);
                }
                
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            TemplateChangedEvent.TemplateChanged -= TemplateChangedEvent_TemplateChanged;
        }

        /// <summary>
        /// Both panels share one pair of templates, and every Button child gets one of them, so an
        /// earlier selection is always cleared.
        /// </summary>
        void TemplateChange(Color color,double size)
        {
            var defaultTemplate = this.FindResource("DefaultButtonTemplate") as ControlTemplate;
            var selectedTemplate = this.FindResource("SelectedButtonTemplate") as ControlTemplate;

            Button button = null;
            foreach (var item in wrapPanel.Children)
            {
                if (item is Button)
                {
                    button = item as Button;
                    // Colours are matched by string form: Colors.Yellow prints "#FFFFFF00", the
                    // same text as a SolidColorBrush of that colour.
                    if (color.ToString() == button.Background.ToString())
                    {
                        button.Template = selectedTemplate;
                    }
                    else
                    {
                        button.Template = defaultTemplate;
                    }

                }
            }

            foreach (var item in stackPanel.Children)
            {
                if (item is Button)
                {
                    button = item as Button;
                    // Each size button's CommandParameter is read as text and converted to double,
                    // then compared exactly with size, so 5 matches "5" but not "5.1".
                    if (size == Common.CoverterToDouble(button.CommandParameter.ToString()))
                    {
                        button.Template = selectedTemplate;
                    }
                    else
                    {
                        button.Template = defaultTemplate;
                    }

                }
            }
        }
    }
}
