/*
 * Full-screen host window for the ink page, driven mostly by custom window messages. After
 * loading, WndProc is hooked into the window's message loop. From there it toggles visibility in
 * step with the window titled Gardenor.WpsInkWindow, starts screenshots, pages up and down, and
 * saves the strokes before closing on exit. Screen state lives in the MainWindowViewModel taken
 * from the XAML DataContext, while ink state and commands act on the static
 * InkCanvasControl.ViewModel.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Gardenor.Welnovo.CommonComponent;
using BeltaNia;
using WelnovoTipComponent;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        IntPtr hwnd;
        internal MainWindowViewModel ViewModel { get; private set; }
        public MainWindow()
        {
            InitializeComponent();
                        
            this.ShowActivated = true;

            // The view model comes from the XAML DataContext, so the markup must set a
            // MainWindowViewModel there.
            ViewModel = DataContext as MainWindowViewModel;
            grid.Background = InkCanvasControl.ViewModel.ConfiguretionModel.Background.Color;
            WelnovoHidDevice.AppStart(ApplicationType.WPS_INK);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WindowInteropHelper wp = new WindowInteropHelper(this);
            hwnd = wp.Handle;
            HwndSource hWndSource = HwndSource.FromHwnd(hwnd);
            // The hook is added in Loaded, once the native handle exists; from then on, custom
            // messages reach WndProc.
            hWndSource.AddHook(new HwndSourceHook(WndProc));
            // When IsApplicationStarted is set, the window starts hidden and waits for an
            // InkPageMessage to show it.
            if (ViewModel.IsApplicationStarted)
            {
                Hide();
            }
            Win32.SetForegroundWindow(hwnd);
            ViewModel.PageUpButtonVisibility = Visibility.Hidden;

            // Covers the screen from the origin, using the screen size that Common reports.
            Left = Top = 0;
            Width = Common.ScreenWidth;
            Height = Common.ScreenHeight;
        }

        private  IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // This message toggles the window. Hiding tells the WPS ink window to show and
                // runs CloseCommand on the ink view model. Showing tells that window to hide,
                // makes this one topmost and resets the default state before Show.
                case (int)CustomMessage.InkPageMessage:
                    IntPtr wpsInkWindowHwnd = CustomMessage.FindWindow(null, "Gardenor.WpsInkWindow");
                    if (Visibility == Visibility.Visible)
                    {
                        Hide();
                        CustomMessage.PostMessage(wpsInkWindowHwnd, CustomMessage.WpsInkWindowShowMessage, IntPtr.Zero, IntPtr.Zero);
                        ViewModel.Shown = false;
                        new CloseCommand(InkCanvasControl.ViewModel).Execute(null);
                    }
                    else
                    {
                        CustomMessage.PostMessage(wpsInkWindowHwnd, CustomMessage.WpsInkWindowHideMessage, IntPtr.Zero, IntPtr.Zero);
                        Topmost = true;
                        ViewModel.ResetDefaultStatus();
                        ViewModel.Shown = true;
                        Show();
                    }

                    break;
                case (int)CustomMessage.ScreenshotMessage:
                    // The window hides first, before the capture. If CheckSystemWin8Above is true,
                    // a single ScreenshotWindow opens, guarded by IsShownScreenshotWindow.
                    // Otherwise the full screen is captured straight into ScreenshotCommand and
                    // the window is shown again.
                    Hide();
                    if (CheckedSystem.CheckSystemWin8Above())
                    {
                        if (!ViewModel.IsShownScreenshotWindow)
                        {
                            IntPtr wpsInkWindow = CustomMessage.FindWindow(null, "Gardenor.WpsInkWindow");
                            CustomMessage.PostMessage(wpsInkWindow, CustomMessage.WpsInkWindowHideMessage, IntPtr.Zero, IntPtr.Zero);
                            ScreenshotWindow screenshotWindow = new ScreenshotWindow();
                            screenshotWindow.Show();
                            ViewModel.IsShownScreenshotWindow = true;
                        }
                    }
                    else
                    {
                        var screenshot = ScreenshotManager.FullScreenshot();
                        new ScreenshotCommand(InkCanvasControl.ViewModel).Execute(screenshot);
                        Show();                         
                    }
                    break;
                case (int)CustomMessage.PageUpMessage:
                    ViewModel.PageUpDrag();
                    break;
                case (int)CustomMessage.PageDownMessage:
                    ViewModel.PageDownDrag();
                    break;
                case (int)CustomMessage.ExitInkPageMessage:
                    // Strokes are written to the ink file before Close, so they persist after the
                    // window goes away.
                    new SaveStrokesToStream().Save(InkCanvasControl.ViewModel.Strokes);
                    Close();
                    break;
                default:
                    break;
            }
            // For these two message ids and this wParam value, handled is set, so WPF does no
            // further processing of the message. Every message returns zero.
            if (msg == 0xa3 || msg == 0x0003 || wParam == (IntPtr)(0xF012))
            {
                handled = true;
                wParam = IntPtr.Zero;
            }
            return IntPtr.Zero;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Hide();
        }

        private void PageUpButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.PageUpDrag();
        }

        private void PageDownButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.PageDownDrag();
        }

        /// <summary>
        /// Same screenshot flow as ScreenshotMessage, except the WPS ink window is not told to
        /// hide.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            if (CheckedSystem.CheckSystemWin8Above())
            {
                if (!ViewModel.IsShownScreenshotWindow)
                {
                    ScreenshotWindow screenshotWindow = new ScreenshotWindow();
                    screenshotWindow.Show();
                    ViewModel.IsShownScreenshotWindow = true;
                }
            }
            else
            {
                var screenshot = ScreenshotManager.FullScreenshot();
                new ScreenshotCommand(InkCanvasControl.ViewModel).Execute(screenshot);
                Show();
            }
        }
        /// <summary>
        /// Stylus-up events are passed straight to the view model.
        /// </summary>
        void Window_StylusUp(object sender, StylusEventArgs e)
        {
            ViewModel.StylusUp(e);
        }
    }
}
