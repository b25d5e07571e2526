/*
 * Runs a confirmation dialog for removing the program. Its labels are filled once from the current
 * setup language. Choosing uninstall hides the confirm step and its buttons, shows the progress
 * step, and awaits SetupEngine.UninstallAsync, which feeds status text into the progress label. On
 * success the window switches to the done step; on an exception it shows an error box and closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Wpf.Ui.Controls;

namespace UptimeSetup
{
    public partial class UninstallWindow : FluentWindow
    {
        public UninstallWindow()
        {
            InitializeComponent();
            // Labels are read once here, and the window does not subscribe to OnLanguageChanged.
            RefreshLocalizedLabels();
        }

        private void RefreshLocalizedLabels()
        {
            var lang = SetupLocalization.Current;
            Title = lang.UninstallTitle;
            TxtConfirmTitle.Text = lang.UninstallTitle;
            TxtConfirmMessage.Text = lang.UninstallConfirm;
            TxtRunningNotice.Text = lang.UninstallRunningNotice;
            BtnCancel.Content = lang.BtnCancel;
            BtnUninstall.Content = lang.BtnUninstall;
            TxtProgressMessage.Text = lang.UninstallProgress;
            TxtDoneSubtitle.Text = lang.UninstallCompleted;
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is no longer pressed; that exception is
            // ignored.
            try { DragMove(); } catch { }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void BtnUninstall_Click(object sender, RoutedEventArgs e)
        {
            // Transition views
            StepConfirm.Visibility = Visibility.Collapsed;
            StepProgress.Visibility = Visibility.Visible;
            BtnCancel.Visibility = Visibility.Collapsed;
            BtnUninstall.Visibility = Visibility.Collapsed;

            // Progress<T> created on the UI thread posts each report back to that thread, so the
            // label can be set safely.
            var progress = new Progress<string>(msg =>
            {
                TxtProgressMessage.Text = msg;
            });

            try
            {
                await SetupEngine.UninstallAsync(progress);

                // Success
                StepProgress.Visibility = Visibility.Collapsed;
                StepDone.Visibility = Visibility.Visible;
                BtnDone.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                // The error text is fixed here and does not come from SetupLocalization. The
                // window closes afterwards, so there is no retry.
                System.Windows.MessageBox.Show("Errore durante la disinstallazione: " + ex.Message, "Errore Disinstallazione", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                Close();
            }
        }

        private void BtnDone_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
