/*
 * Cycles the whiteboard pen through four colours, driven by a hardware erase button or by
 * on-screen buttons. colorCounter holds the chosen colour's index, which is both the key into
 * colorDictionary and the child index of the matching button in panel; that button is sized 60 and
 * the rest 50. Each choice writes the colour to the live drawing attributes and the saved pen
 * configuration and raises TemplateChangedEvent. It also restarts a two-second timer whose tick
 * hides the panel again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Interaction logic for ColorSelectControl.xaml
    /// </summary>
    public partial class ColorSelectControl : UserControl
    {
        readonly DispatcherTimer timer = new DispatcherTimer();
        readonly Dictionary<int, Color> colorDictionary = new Dictionary<int, Color>();
        /// <summary>
        /// -1 means no colour has been picked yet, so no button is enlarged until the first pick.
        /// </summary>
        int colorCounter = -1;
        Color currentColor = Colors.Red;

        public ColorSelectControl()
        {
            this.InitializeComponent();
            timer.Interval = TimeSpan.FromSeconds(2);
            timer.Tick += Timer_Tick;


            colorDictionary.Add(0, Colors.Red);
            colorDictionary.Add(1, Color.FromRgb(0, 255, 0));
            colorDictionary.Add(2, Colors.Yellow);
            colorDictionary.Add(3, Colors.Black);

            // EraseButtonClick is a static event, so this subscription keeps the control
            // referenced for as long as the handler stays attached.
            WelnovoTipComponent.WelnovoHidDevice.EraseButtonClick += WelnovoHidDevice_EraseButtonClick;          
        }

        private void WelnovoHidDevice_EraseButtonClick(WelnovoTipComponent.WelnovoHidDevice welnovoHid, EventArgs e)
        {

            var viewModel = InkCanvasControl.ViewModel;
            // Button presses are ignored while the whiteboard pen is disabled.
            if (!viewModel.ConfiguretionModel.WhiteBoardPen.IsEnabled)
            {
                return;
            }

            // Runs the body on this control's UI thread, where the panel and its buttons must be
            // touched, whichever thread raised the device event.
            this.Dispatcher.Invoke(() =>
            {
                // A press while the panel is hidden only reveals it; the colour advances only on
                // presses that arrive while the panel is visible.
                if (panel.Visibility == Visibility.Visible)
                {
                    timer.IsEnabled = true;
                    timer.Stop();
                    // Wraps the index through 0, 1, 2, 3 and back: a counter of 3 is reset to -1
                    // and then incremented to 0, which gives red.
                    if (colorCounter >= 3)
                    {
                        colorCounter = -1;
                    }
                    colorCounter++;

                    if (colorDictionary.ContainsKey(colorCounter))
                    {
                        currentColor = colorDictionary[colorCounter];
                        viewModel.DrawingAttributes.Color = currentColor;
                        viewModel.ConfiguretionModel.WhiteBoardPen.Color = currentColor;
                    }
                }
                else
                {
                    panel.Visibility = Visibility.Visible;
                }

                // Every child of panel is treated as a Button, and the child index i is compared
                // directly with colorCounter.
                for (int i = 0; i < panel.Children.Count; i++)
                {
                    Button button = panel.Children[i] as Button;
                    if (i == colorCounter)
                    {
                        button.Width = button.Height = 60;
                    }
                    else
                    {
                        button.Width = button.Height = 50;
                    }
                }
                TemplateChangedEvent.OnTemplateChanged(this, new TemplateChangedEventArgs(viewModel.ConfiguretionModel.WhiteBoardPen));

                // Starting after the earlier Stop makes the two-second hide countdown begin again
                // from the latest press.
                timer.Start();

                return;
            });
          
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Hidden keeps the panel's layout space, unlike Collapsed.
                panel.Visibility = Visibility.Hidden;
                timer.Stop();
                return;
            });

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button)
            {
                if (panel.Visibility == Visibility.Visible)
                {
                    timer.Stop();
                }

                var selectedButton = sender as Button;
                selectedButton.Width = selectedButton.Height = 60;

                var viewModel = InkCanvasControl.ViewModel;
                for (int i = 0; i < panel.Children.Count; i++)
                {
                    var item = panel.Children[i];

                    if (item is Button)
                    {
                        Button button = item as Button;
                        if (button == selectedButton)
                        {
                            // The button's position in panel becomes the colour index, so the
                            // order of the buttons must match the keys in colorDictionary.
                            colorCounter = i;
                            if (colorDictionary.ContainsKey(colorCounter))
                            {
                                currentColor = colorDictionary[colorCounter];
                                viewModel.DrawingAttributes.Color = currentColor;
                                viewModel.ConfiguretionModel.WhiteBoardPen.Color = currentColor;
                            }
                           
                        }
                        else
                        {
                            button.Width = button.Height = 50;
                        }
                    }
                }

                TemplateChangedEvent.OnTemplateChanged(this, new TemplateChangedEventArgs(viewModel.ConfiguretionModel.WhiteBoardPen));

                // Restarted here as well, so the panel hides two seconds after the last click.
                timer.Start();
            }

        }
    }
}
