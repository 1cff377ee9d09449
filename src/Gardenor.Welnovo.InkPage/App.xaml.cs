using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The full-screen ink window; the commands hide, show and page it through here.
        /// </summary>
        public static MainWindow HomeWindow { get; private set; }

        /// <summary>
        /// Start: MainWindow builds the canvas, the menu and the colour panel, and starts the pen kit.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            HomeWindow = new MainWindow();
            HomeWindow.Show();
        }
    }
}
