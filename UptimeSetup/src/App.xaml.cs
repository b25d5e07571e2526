using System.Windows;

namespace UptimeSetup
{
    /// <summary>
    /// Logica di interazione per App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// The uninstall entry that SetupEngine registers runs this same program with
        /// "/uninstall", which opens the uninstaller instead of the wizard. The default shutdown
        /// mode ends the process when that window closes.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            bool uninstall = Array.Exists(e.Args, a => a.Equals("/uninstall", StringComparison.OrdinalIgnoreCase));
            Window window = uninstall ? new UninstallWindow() : new MainWindow();
            window.Show();
        }
    }
}
