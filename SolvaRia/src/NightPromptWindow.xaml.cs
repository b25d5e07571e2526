using System.Windows;
using Wpf.Ui.Controls;

namespace SolvaRia
{
    /// <summary>
    /// Asks at night, after 30 idle minutes, whether to shut the PC down. App.cs makes a new one
    /// once the previous one has been closed.
    /// </summary>
    public partial class NightPromptWindow : FluentWindow
    {
        public NightPromptWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The texts are filled on every call, so a prompt shown again follows the language chosen
        /// meanwhile.
        /// </summary>
        public void ShowPrompt()
        {
            var lang = LocalizationEngine.Current;
            Title = lang.NightPromptTitle;
            TxtNightTitle.Text = lang.NightPromptTitle;
            TxtNightMessage.Text = lang.NightPromptMessage;
            BtnNightShutdown.Content = lang.BtnNightShutdown;
            BtnNightStayOn.Content = lang.BtnNightStayOn;

            Topmost = true;
            Show();
            Activate();
        }

        private void BtnNightShutdown_Click(object sender, RoutedEventArgs e)
        {
            // A timer of zero minutes shuts the PC down at once.
            SystemMetricsTracker.StartShutdownTimer(0);
            Close();
        }

        private void BtnNightStayOn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
