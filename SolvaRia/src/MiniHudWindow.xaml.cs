using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Wpf.Ui.Controls;

namespace SolvaRia
{
    /// <summary>
    /// The desktop mini-widget (HUD): a small topmost window with the uptime. App.cs creates it
    /// once and shows or hides it; it only closes for good when the app shuts down.
    /// </summary>
    public partial class MiniHudWindow : FluentWindow
    {
        public event Action? OnRequestOpenMainWindow;

        /// <summary>
        /// Raised after every show and hide, so App can re-sync the tray check mark and the main
        /// window's pin from IsVisible.
        /// </summary>
        public event Action? OnHudStateChanged;

        private bool _isPositioned = false;

        private readonly DispatcherTimer _timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(1)
        };

        public MiniHudWindow()
        {
            _timer.Tick += (s, e) => UpdateDisplay();
            InitializeComponent();
        }

        public void ActivateHud()
        {
            UpdateDisplay();
            Show();

            // Only the first show is placed at the top right; after that the HUD stays where the
            // user dragged it. Show comes first because ActualWidth is zero until layout.
            if (!_isPositioned)
            {
                var area = SystemParameters.WorkArea;
                Left = area.Right - ActualWidth - 16;
                Top = area.Top + 16;
                _isPositioned = true;
            }

            _timer.Start();
            OnHudStateChanged?.Invoke();
        }

        public void DeactivateHud()
        {
            _timer.Stop();
            Hide();
            OnHudStateChanged?.Invoke();
        }

        private void UpdateDisplay()
        {
            // FormatDisplay follows the current language, so a language change shows at the
            // next tick.
            var (primary, secondary) = UptimeHelper.FormatDisplay(UptimeHelper.GetUptime());
            TxtHudPrimary.Text = primary;
            TxtHudSecondary.Text = secondary;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                OnRequestOpenMainWindow?.Invoke();
                return;
            }

            // DragMove throws when the button is already up, as after a very fast click.
            try { DragMove(); } catch { }
        }

        private void BtnUnpinHud_Click(object sender, RoutedEventArgs e)
        {
            DeactivateHud();
        }

        protected override void OnClosed(EventArgs e)
        {
            _timer.Stop();
            base.OnClosed(e);
        }
    }
}
