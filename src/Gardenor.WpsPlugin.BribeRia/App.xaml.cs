using System.Windows;

namespace Gardenor.WpsPlugin.BribeRia {
    /// <summary>
    /// The ink overlay, started by the add-in when a slide show begins.
    /// </summary>
    public partial class App : Application {
        /// <summary>
        /// The add-in passes "office" when the host is Office 2013 SP1 or later; the window then
        /// leaves pen input to the ink canvas.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e) {
            var isOffice = e.Args.Length > 0 && e.Args[0] == "office";
            new MainWindow(isOffice).Show();
        }
    }
}
