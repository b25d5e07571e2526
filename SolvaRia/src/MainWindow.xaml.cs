/*
 * A tray-style flyout window shows how long the machine has been running, when it booted, the
 * active/idle split, a personal best and day milestones, and offers reboot actions and a shutdown
 * timer. ShowFlyout resets the view, positions the window near the bottom-right of the screen
 * under the cursor and starts a one-second DispatcherTimer that calls UpdateDisplay until
 * HideWindow stops it. Losing focus, the close button and ordinary close requests all hide the
 * window rather than destroy it, unless IsExplicitShutdown is set. Language changes flow from
 * LocalizationEngine.OnLanguageChanged into RefreshLocalizedLabels, which rewrites labels and
 * re-renders the data. Reboot actions pass through a confirmation overlay whose choice is held in
 * _pendingAction until proceed or cancel.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using WpfMessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using TextBlock = System.Windows.Controls.TextBlock;
using Wpf.Ui.Controls;

namespace SolvaRia
{
    public partial class MainWindow : FluentWindow
    {
        /// <summary>
        /// Raised from the pin button click; the window never flips _isHudPinned itself, so the pin
        /// visuals only change when SetHudPinned is called.
        /// </summary>
        public event Action? OnToggleHudRequested;
        
        /// <summary>
        /// Holds the pin state pushed in through SetHudPinned and is read only by
        /// UpdatePinButtonVisuals to choose the highlighted or plain look.
        /// </summary>
        private bool _isHudPinned = false;
        /// <summary>
        /// While false, OnClosing cancels every close request and hides the window instead; setting
        /// it true is the only way a close goes through.
        /// </summary>
        public bool IsExplicitShutdown { get; set; } = false;
        /// <summary>
        /// Holds "bios" or "clean" from the moment the confirmation overlay opens until proceed or
        /// cancel; null means nothing is pending, and proceed then only hides the overlay.
        /// </summary>
        private string? _pendingAction = null;

        /// <summary>
        /// Drives the live refresh: started in ShowFlyout and stopped in HideWindow, so the display
        /// is recomputed once per second only while the flyout is visible.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(1)
        };

        /// <summary>
        /// Used as a one-shot: BtnCopy_Click starts it and its Tick handler stops it, so the copied
        /// feedback text lasts 1.5 seconds.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _copyFeedbackTimer = new System.Windows.Threading.DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(1.5)
        };

        /// <summary>
        /// One-shot like the copy timer: started after a successful memory refresh and stopped by
        /// its own Tick handler after 3 seconds.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _refreshFeedbackTimer = new System.Windows.Threading.DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(3.0)
        };

        /// <summary>
        /// Tick handlers are attached before InitializeComponent even though they touch named
        /// controls; that works because they only run after a timer is started, by which time the
        /// controls exist.
        /// </summary>
        public MainWindow()
        {
            _timer.Tick += (s, e) => UpdateDisplay();

            _copyFeedbackTimer.Tick += (s, e) =>
            {
                // Reads LocalizationEngine.Current at tick time, so a language switch during the
                // 1.5 second feedback still restores the label in the new language.
                TxtBtnCopy.Text = LocalizationEngine.Current.CopyButton;
                _copyFeedbackTimer.Stop();
            };

            _refreshFeedbackTimer.Tick += (s, e) =>
            {
                IconBtnRefresh.Symbol = SymbolRegular.ArrowSync24;
                TxtBtnRefreshPc.Text = LocalizationEngine.Current.BtnRefreshPc;
                _refreshFeedbackTimer.Stop();
            };

            // Must run before the lines below, which read and write named XAML elements that only
            // exist after the component is loaded.
            InitializeComponent();

            // Load launch on startup state from Registry
            ChkStartup.IsChecked = UptimeHelper.IsRunAtStartup();

            // Subscribe to global localization events
            LocalizationEngine.OnLanguageChanged += RefreshLocalizedLabels;

            // Initialize localized layout strings
            RefreshLocalizedLabels();
            // With _isHudPinned still false this draws the unpinned look until the owner calls
            // SetHudPinned.
            UpdatePinButtonVisuals();
        }

        /// <summary>
        /// Runs once from the constructor and again on every OnLanguageChanged event; it rewrites
        /// static labels, then reruns UpdateDisplay and PopulateMilestones. It is the only caller
        /// of PopulateMilestones, so the milestone pills reflect uptime as of construction or the
        /// last language change, not the one-second tick.
        /// </summary>
        private void RefreshLocalizedLabels()
        {
            var lang = LocalizationEngine.Current;

            // Top header language selector labels
            TxtCurrentCode.Text = lang.Code;
            TxtCurrentLangName.Text = lang.Name;

            // Tab Buttons
            TxtTabOverview.Text = lang.TabOverview;
            TxtTabRecords.Text = lang.TabRecords;
            TxtTabActions.Text = lang.TabActions;

            // Overview labels
            TxtBootHeader.Text = lang.LastBootHeader;
            TxtBootDurationHeader.Text = lang.BootDurationHeader;
            TxtHealthAdvisorHeader.Text = lang.HealthAdvisorHeader;
            ChkStartup.Content = lang.StartupOption;
            TxtBtnRefreshPc.Text = lang.BtnRefreshPc;
            TxtBtnCopy.Text = lang.CopyButton;

            // Records labels
            TxtPersonalBestHeader.Text = lang.PersonalBestHeader;
            TxtMilestonesHeader.Text = lang.MilestonesHeader;

            // Actions labels
            TxtPowerWarning.Text = lang.PowerWarning;
            TxtRebootBiosTitle.Text = lang.RebootBiosTitle;
            TxtRebootBiosDesc.Text = lang.RebootBiosDesc;
            TxtCleanRebootTitle.Text = lang.CleanRebootTitle;
            TxtCleanRebootDesc.Text = lang.CleanRebootDesc;
            TxtBtnRebootBios.Text = lang.BtnRebootBios;
            TxtBtnCleanReboot.Text = lang.BtnCleanReboot;
            TxtTimerTitle.Text = lang.TimerTitle;
            // Only the caption is set here; the cancel button's visibility is driven by
            // UpdateDisplay and the timer buttons.
            BtnCancelTimer.Content = lang.CancelTimer;

            // Modal labels
            BtnModalCancel.Content = lang.ConfirmCancel;

            // Rerun immediately so culture-formatted dates and the active/idle labels switch
            // language at once, even while the tick timer is stopped because the window is hidden.
            UpdateDisplay();
            PopulateMilestones();
        }

        /// <summary>
        /// Order matters: overlays are hidden and the overview tab selected before Show so the
        /// first frame is not stale, then the window is shown, placed, activated and the tick timer
        /// started.
        /// </summary>
        public void ShowFlyout()
        {
            // Reset view state to Overview Tab and hide dynamic flyout layers
            ViewLanguage.Visibility = Visibility.Collapsed;
            ModalConfirmation.Visibility = Visibility.Collapsed;
            // Setting IsChecked in code does not raise the Click event, so TabBtn_Click never runs
            // here and SwitchTab is called directly.
            TabBtnOverview.IsChecked = true;

            // If the overview is already visible and fully faded in, SwitchTab returns at once, so
            // reopening on that tab does not replay the slide.
            SwitchTab(TabContentOverview);
            UpdateDisplay();

            base.Show();
            PositionFlyout();
            base.Activate();
            _timer.Start();

            // Re-position again after the first layout pass so the window
            // is not clipped at the working-area edge.
            base.Dispatcher.BeginInvoke(new Action(() => PositionFlyout()), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Puts the window 16 units in from the bottom-right corner of the working area of the
        /// monitor under the cursor. WinForms reports that area in physical pixels, so each edge is
        /// divided by the window's DPI scale to get WPF units; e.g. Right 2560 at scale 1.5 gives
        /// 1706.67, and a 440-wide window lands at Left 1706.67 - 440 - 16 = 1250.67.
        /// </summary>
        private void PositionFlyout()
        {
            try
            {
                // Forces a layout pass so ActualWidth and ActualHeight reflect the content; before
                // the first render they are 0 and the 440 by 500 fallbacks are used instead.
                base.UpdateLayout();

                double width = base.ActualWidth > 0 ? base.ActualWidth : (base.Width > 0 ? base.Width : 440);
                double height = base.ActualHeight > 0 ? base.ActualHeight : (base.Height > 0 ? base.Height : 500);

                var cursorPos = System.Windows.Forms.Control.MousePosition;
                System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromPoint(cursorPos);
                var dpi = System.Windows.Media.VisualTreeHelper.GetDpi(this);
                // A reported scale of 0 would divide to infinity below, so 1.0 is substituted.
                double dpiX = dpi.DpiScaleX > 0 ? dpi.DpiScaleX : 1.0;
                double dpiY = dpi.DpiScaleY > 0 ? dpi.DpiScaleY : 1.0;

                double workingLeft = screen.WorkingArea.Left / dpiX;
                double workingTop = screen.WorkingArea.Top / dpiY;
                double workingRight = screen.WorkingArea.Right / dpiX;
                double workingBottom = screen.WorkingArea.Bottom / dpiY;

                double left = workingRight - width - 16;
                double top = workingBottom - height - 16;

                // If the window is taller or wider than the working area, it is pinned 16 units
                // from the top or left instead, so its top-left stays on screen while the far edge
                // may overflow.
                if (left < workingLeft + 16)
                    left = workingLeft + 16;
                if (top < workingTop + 16)
                    top = workingTop + 16;

                base.Left = left;
                base.Top = top;
            }
            catch
            {
                // Any failure in the screen or DPI queries falls back to the primary work area,
                // which SystemParameters already reports in WPF units; no clamping is applied on
                // this path.
                var area = SystemParameters.WorkArea;
                base.Left = area.Right - (base.Width > 0 ? base.Width : 440) - 16;
                base.Top = area.Bottom - (base.Height > 0 ? base.Height : 500) - 16;
            }
        }

        /// <summary>
        /// Pulls fresh values from UptimeHelper and SystemMetricsTracker on every call and pushes
        /// them into the controls; it runs each second while shown, on ShowFlyout and after a
        /// language change.
        /// </summary>
        private void UpdateDisplay()
        {
            var uptime = UptimeHelper.GetUptime();
            var bootTime = UptimeHelper.GetBootTime();
            var lang = LocalizationEngine.Current;

            // Refresh displays
            var (primary, alt) = UptimeHelper.FormatDisplay(uptime);
            TxtPrimaryUptime.Text = primary;
            TxtSecondaryUptime.Text = alt;
            // Formatted with the language's culture so weekday and month names follow the selected
            // language.
            TxtBootTime.Text = string.Format(lang.Culture, "{0:dddd d MMMM yyyy, HH:mm:ss}", bootTime);

            // Startup Performance Duration
            TxtBootDuration.Text = SystemMetricsTracker.GetBootDurationString();

            // Active vs Idle
            var (active, idle, activePercentage) = SystemMetricsTracker.GetActiveVsIdle();
            // Star widths split the bar in proportion to the percentage; Math.Max(1, ...) keeps
            // each column at least one star, so at 100% active the ratio is 100 to 1 and the idle
            // sliver never disappears, while 73.4% gives 73.4 to 26.6.
            ColActiveRatio.Width = new GridLength(Math.Max(1, activePercentage), GridUnitType.Star);
            ColIdleRatio.Width = new GridLength(Math.Max(1, 100 - activePercentage), GridUnitType.Star);
            // Hours come from TotalHours so spans past a day keep counting, while Minutes is only
            // the 0 to 59 part; 1 day 2 h 5 min shows as "26h 05m".
            TxtActiveTimeLabel.Text = $"{lang.ActiveLabel}: {(int)active.TotalHours}h {active.Minutes:D2}m ({activePercentage:F0}%)";
            TxtIdleTimeLabel.Text = $"{lang.IdleLabel}: {(int)idle.TotalHours}h {idle.Minutes:D2}m ({100 - activePercentage:F0}%)";

            // Records
            var (pbUptime, pbDate) = SystemMetricsTracker.GetPersonalBest();
            // Only the primary string of the formatted pair is used for the record.
            TxtRecordUptime.Text = UptimeHelper.FormatDisplay(pbUptime).Item1;
            TxtRecordDate.Text = pbDate.ToString("d MMMM yyyy, HH:mm", lang.Culture) ?? "";

            // Timer Cancel PushButton visibility
            BtnCancelTimer.Visibility = SystemMetricsTracker.IsShutdownTimerActive ? Visibility.Visible : Visibility.Collapsed;

            // PC Health Advisor dynamic recommendation
            int days = (int)uptime.TotalDays;
            if (days < 3)
            {
                IconHealthStatus.Symbol = SymbolRegular.CheckmarkCircle16;
                IconHealthStatus.Foreground = new SolidColorBrush(Color.FromArgb(255, 82, 209, 124)); // #52D17C
                BrdHealthStatusBadge.Background = new SolidColorBrush(Color.FromArgb(255, 28, 56, 41)); // #1C3829
                BrdHealthStatusBadge.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 45, 106, 79)); // #2D6A4F
                TxtHealthStatusDesc.Text = lang.HealthStatusGreen;
            }
            else if (days < 7)
            {
                IconHealthStatus.Symbol = SymbolRegular.Warning24;
                IconHealthStatus.Foreground = new SolidColorBrush(Color.FromArgb(255, 244, 208, 111)); // #F4D06F
                BrdHealthStatusBadge.Background = new SolidColorBrush(Color.FromArgb(255, 54, 48, 20)); // #363014
                BrdHealthStatusBadge.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 120, 105, 35)); // #786923
                TxtHealthStatusDesc.Text = lang.HealthStatusYellow;
            }
            else
            {
                IconHealthStatus.Symbol = SymbolRegular.ArrowClockwise24;
                IconHealthStatus.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 138, 72)); // #FF8A48
                BrdHealthStatusBadge.Background = new SolidColorBrush(Color.FromArgb(255, 60, 32, 20)); // #3C2014
                BrdHealthStatusBadge.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 140, 70, 30)); // #8C461E
                TxtHealthStatusDesc.Text = lang.HealthStatusOrange;
            }
        }

        /// <summary>
        /// Clears and rebuilds one pill per fixed threshold, marking a pill passed when whole days
        /// of uptime reach it; at 8.5 days uptime the count is 8, so 1, 3 and 7 are passed and 14
        /// upward are pending.
        /// </summary>
        private void PopulateMilestones()
        {
            PnlMilestones.Children.Clear();
            var uptime = UptimeHelper.GetUptime();
            int totalDays = (int)uptime.TotalDays;

            int[] milestones = new int[] { 1, 3, 7, 14, 30, 60, 100 };
            foreach (var m in milestones)
            {
                bool isPassed = totalDays >= m;

                Border pill = new Border
                {
                    Background = new SolidColorBrush(isPassed ? Color.FromArgb(255, 24, 48, 68) : Color.FromArgb(255, 26, 26, 30)), // Blue tracker background
                    BorderBrush = new SolidColorBrush(isPassed ? Color.FromArgb(255, 76, 194, 255) : Color.FromArgb(255, 45, 45, 52)),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(6),
                    Padding = new Thickness(8, 4, 8, 4),
                    Margin = new Thickness(0, 0, 6, 6)
                };

                var sp = new StackPanel { Orientation = Orientation.Horizontal };
                var ico = new SymbolIcon
                {
                    Symbol = isPassed ? SymbolRegular.CheckmarkCircle24 : SymbolRegular.Timer24,
                    FontSize = 10,
                    Foreground = new SolidColorBrush(isPassed ? Color.FromArgb(255, 76, 194, 255) : Color.FromArgb(255, 120, 120, 130)),
                    Margin = new Thickness(0, 0, 4, 0),
                    VerticalAlignment = VerticalAlignment.Center
                };

                var tb = new TextBlock
                {
                    Text = m == 1 ? "24h" : $"{m}d",
                    FontSize = 11,
                    FontWeight = FontWeights.Bold,
                    Foreground = new SolidColorBrush(isPassed ? Color.FromArgb(255, 235, 235, 245) : Color.FromArgb(255, 130, 130, 140)),
                    VerticalAlignment = VerticalAlignment.Center
                };

                sp.Children.Add(ico);
                sp.Children.Add(tb);
                pill.Child = sp;
                PnlMilestones.Children.Add(pill);
            }
        }

        // --- Tab Navigation Animation Logic ---
        private void TabBtn_Click(object sender, RoutedEventArgs e)
        {
            // Shared by the three tab buttons; the first checked one in this order wins, and if
            // none is checked no tab changes.
            if (TabBtnOverview.IsChecked == true)
            {
                SwitchTab(TabContentOverview);
            }
            else if (TabBtnRecords.IsChecked == true)
            {
                SwitchTab(TabContentRecords);
            }
            else if (TabBtnActions.IsChecked == true)
            {
                SwitchTab(TabContentActions);
            }
        }

        /// <summary>
        /// Returns early when the target is already visible and above 0.9 opacity, so clicking the
        /// current tab does nothing, while a tab still fading in is restarted. Otherwise all three
        /// tabs are collapsed, the target is shown at opacity 0 and slid down from -18 to 0 while
        /// it fades in.
        /// </summary>
        private void SwitchTab(Grid activeTab)
        {
            if (activeTab.Visibility == Visibility.Visible && activeTab.Opacity > 0.9)
                return;

            TabContentOverview.Visibility = Visibility.Collapsed;
            TabContentRecords.Visibility = Visibility.Collapsed;
            TabContentActions.Visibility = Visibility.Collapsed;

            activeTab.Visibility = Visibility.Visible;
            activeTab.Opacity = 0.0;

            // Each tab has its own named transform; the fresh TranslateTransform fallback is not
            // attached to any element, so an unknown grid would only fade.
            TranslateTransform trans = activeTab == TabContentOverview ? TransTabOverview :
                                       activeTab == TabContentRecords ? TransTabRecords :
                                       activeTab == TabContentActions ? TransTabActions : new TranslateTransform();
            trans.Y = -18;

            // Animate smooth top-Y vertical transition
            var transAnim = new DoubleAnimation(-18, 0, TimeSpan.FromMilliseconds(220))
            {
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            var opacityAnim = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(200))
            {
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            // WPF animations hold their end value by default, so the tab stays at Y 0 and opacity
            // 1 after the 220 ms slide and 200 ms fade.
            trans.BeginAnimation(TranslateTransform.YProperty, transAnim);
            activeTab.BeginAnimation(Grid.OpacityProperty, opacityAnim);
        }

        // --- Header Badge Click: Open Language Screen ---
        private void BtnLangSelect_Click(object sender, RoutedEventArgs e)
        {
            // The list is rebuilt on every open so the highlighted row matches the current
            // language; the overlay then slides down from -35 and fades in.
            PopulateLanguageList();
            ViewLanguage.Visibility = Visibility.Visible;
            ViewLanguage.Opacity = 0.0;
            TransLangView.Y = -35;

            var transAnim = new DoubleAnimation(-35, 0, TimeSpan.FromMilliseconds(240))
            {
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            var opacityAnim = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(220))
            {
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };

            TransLangView.BeginAnimation(TranslateTransform.YProperty, transAnim);
            ViewLanguage.BeginAnimation(Grid.OpacityProperty, opacityAnim);
        }

        // --- Language View Close / Back Animation ---
        private void CloseLanguagePickerAnimated(Action? onComplete = null)
        {
            // Slide and fade run together, and the cleanup hangs on the 180 ms slide, the longer
            // of the two, so the overlay is collapsed only after both have finished.
            var transAnim = new DoubleAnimation(0, -30, TimeSpan.FromMilliseconds(180))
            {
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseIn }
            };

            var opacityAnim = new DoubleAnimation(1, 0, TimeSpan.FromMilliseconds(160))
            {
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseIn }
            };

            transAnim.Completed += (s, e) =>
            {
                // Collapsing ends the overlay; the local Y and opacity are reset before onComplete
                // runs, while the held animation values stay in effect until the next open starts
                // new animations.
                ViewLanguage.Visibility = Visibility.Collapsed;
                TransLangView.Y = 0;
                ViewLanguage.Opacity = 1.0;
                onComplete?.Invoke();
            };

            TransLangView.BeginAnimation(TranslateTransform.YProperty, transAnim);
            ViewLanguage.BeginAnimation(Grid.OpacityProperty, opacityAnim);
        }

        private void BtnBackFromLang_Click(object sender, RoutedEventArgs e)
        {
            // Closes without a completion callback; the language is left as it was.
            CloseLanguagePickerAnimated();
        }

        /// <summary>
        /// Builds one clickable row per supported language with three columns: a code badge, the
        /// native and English names stacked, and a check mark only on the current language.
        /// </summary>
        private void PopulateLanguageList()
        {
            PnlLanguageList.Children.Clear();
            var curr = LocalizationEngine.Current;

            foreach (var lang in LocalizationEngine.SupportedLanguages)
            {
                // Selection is decided by Id, so two language objects with the same Id count as
                // the same language.
                bool isSelected = lang.Id == curr.Id;

                Border row = new Border
                {
                    Background = new SolidColorBrush(isSelected ? Color.FromArgb(255, 32, 40, 52) : Color.FromArgb(255, 26, 26, 30)),
                    BorderBrush = new SolidColorBrush(isSelected ? Color.FromArgb(255, 76, 194, 255) : Color.FromArgb(255, 44, 44, 52)),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(8),
                    Padding = new Thickness(12, 9, 12, 9),
                    Margin = new Thickness(0, 0, 0, 6),
                    Cursor = Cursors.Hand
                };

                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                Border badge = new Border
                {
                    Background = new SolidColorBrush(isSelected ? Color.FromArgb(255, 24, 48, 72) : Color.FromArgb(255, 20, 30, 42)),
                    BorderBrush = new SolidColorBrush(isSelected ? Color.FromArgb(255, 76, 194, 255) : Color.FromArgb(255, 40, 60, 80)),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(4),
                    Padding = new Thickness(6, 2, 6, 2),
                    Margin = new Thickness(0, 0, 12, 0),
                    VerticalAlignment = VerticalAlignment.Center
                };

                TextBlock txCode = new TextBlock
                {
                    Text = lang.Code,
                    FontSize = 10,
                    FontWeight = FontWeights.Bold,
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 76, 194, 255))
                };
                badge.Child = txCode;
                Grid.SetColumn(badge, 0);
                grid.Children.Add(badge);

                StackPanel stack = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
                TextBlock txNative = new TextBlock
                {
                    Text = lang.Name,
                    FontSize = 13,
                    FontWeight = FontWeights.SemiBold,
                    Foreground = new SolidColorBrush(isSelected ? Color.FromArgb(255, 76, 194, 255) : Color.FromArgb(255, 235, 235, 235))
                };
                TextBlock txEng = new TextBlock
                {
                    Text = lang.EnglishName,
                    FontSize = 10,
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 140, 140, 150)),
                    Margin = new Thickness(0, 1, 0, 0)
                };
                stack.Children.Add(txNative);
                stack.Children.Add(txEng);
                Grid.SetColumn(stack, 1);
                grid.Children.Add(stack);

                if (isSelected)
                {
                    SymbolIcon checkIcon = new SymbolIcon
                    {
                        Symbol = SymbolRegular.Checkmark24,
                        Foreground = new SolidColorBrush(Color.FromArgb(255, 76, 194, 255)),
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(6, 0, 2, 0)
                    };
                    Grid.SetColumn(checkIcon, 2);
                    grid.Children.Add(checkIcon);
                }

                row.Child = grid;

                // Hover styling
                row.MouseEnter += (s, ev) =>
                {
                    // Compares against the current language at event time rather than the captured
                    // isSelected, so the selected row keeps its highlight when the mouse enters or
                    // leaves.
                    if (lang.Id != LocalizationEngine.Current.Id)
                    {
                        row.Background = new SolidColorBrush(Color.FromArgb(255, 36, 36, 42));
                        row.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 76, 194, 255));
                    }
                };
                row.MouseLeave += (s, ev) =>
                {
                    if (lang.Id != LocalizationEngine.Current.Id)
                    {
                        row.Background = new SolidColorBrush(Color.FromArgb(255, 26, 26, 30));
                        row.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 44, 44, 52));
                    }
                };

                // Switch language directly with smooth animation closure
                row.MouseLeftButtonUp += (s, ev) =>
                {
                    // Each foreach iteration has its own lang variable in C#, so every row's
                    // handler assigns its own language; the picker then closes with no completion
                    // callback.
                    LocalizationEngine.Current = lang;
                    CloseLanguagePickerAnimated(); // Close the picker after picking
                };

                PnlLanguageList.Children.Add(row);
            }
        }

        // --- Dynamic Boot Actions & Timers ---
        private void BtnRebootBios_Click(object sender, RoutedEventArgs e)
        {
            // Sets the pending action and shows the overlay with the generic confirmation texts;
            // while the overlay is visible Window_Deactivated will not hide the window.
            var lang = LocalizationEngine.Current;
            _pendingAction = "bios";
            TxtModalTitle.Text = lang.ConfirmTitle;
            TxtModalMessage.Text = lang.ConfirmMessage;
            BtnModalProceed.Content = lang.ConfirmProceed;
            ModalConfirmation.Visibility = Visibility.Visible;
        }

        private void BtnCleanReboot_Click(object sender, RoutedEventArgs e)
        {
            var lang = LocalizationEngine.Current;
            // Uses the clean-reboot texts for title, message and proceed caption instead of the
            // generic confirmation ones.
            _pendingAction = "clean";
            TxtModalTitle.Text = lang.CleanRebootTitle;
            TxtModalMessage.Text = lang.CleanRebootConfirmMessage;
            BtnModalProceed.Content = lang.BtnCleanReboot;
            ModalConfirmation.Visibility = Visibility.Visible;
        }

        private void BtnModalCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the pending action means a later proceed without reopening does nothing.
            _pendingAction = null;
            ModalConfirmation.Visibility = Visibility.Collapsed;
        }

        private void BtnModalProceed_Click(object sender, RoutedEventArgs e)
        {
            // The overlay is hidden before the action runs; a null or unrecognised pending value
            // calls nothing, and the value is cleared either way.
            ModalConfirmation.Visibility = Visibility.Collapsed;
            if (_pendingAction == "bios")
            {
                SystemMetricsTracker.RebootToBios();
            }
            else if (_pendingAction == "clean")
            {
                SystemMetricsTracker.CleanReboot();
            }
            _pendingAction = null;
        }

        /// <summary>
        /// Each preset button passes its minute count straight to SetTimer.
        /// </summary>
        private void BtnTimer30_Click(object sender, RoutedEventArgs e) => SetTimer(30);
        private void BtnTimer60_Click(object sender, RoutedEventArgs e) => SetTimer(60);
        private void BtnTimer120_Click(object sender, RoutedEventArgs e) => SetTimer(120);

        /// <summary>
        /// The cancel button is shown immediately rather than waiting up to a second for
        /// UpdateDisplay; the message box text is fixed here and does not come from
        /// LocalizationEngine.
        /// </summary>
        private void SetTimer(int minutes)
        {
            SystemMetricsTracker.StartShutdownTimer(minutes);
            BtnCancelTimer.Visibility = Visibility.Visible;
            WpfMessageBox.Show($"PC programmato per lo spegnimento tra {minutes} minuti.", "Uptime Timer", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void BtnCancelTimer_Click(object sender, RoutedEventArgs e)
        {
            // Hides the cancel button straight away; the next UpdateDisplay re-reads the tracker
            // state anyway.
            SystemMetricsTracker.CancelShutdownTimer();
            BtnCancelTimer.Visibility = Visibility.Collapsed;
            WpfMessageBox.Show("Timer di spegnimento annullato con successo.", "Uptime Timer", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        // --- Pin Logic & Status Sync ---
        public void SetHudPinned(bool isPinned)
        {
            // Entry point for the owner to report the current pin state; it only stores the flag
            // and redraws the button.
            _isHudPinned = isPinned;
            UpdatePinButtonVisuals();
        }

        private void UpdatePinButtonVisuals()
        {
            // Returns silently if the named pin controls are not there, leaving the visuals
            // unchanged.
            if (BtnPinHud == null || IconPinHud == null) return;

            // Both states use the same pin symbol; pinned is shown by the cyan icon, tinted
            // background and border, and the visible dot.
            if (_isHudPinned)
            {
                IconPinHud.Symbol = SymbolRegular.Pin24;
                IconPinHud.Foreground = new SolidColorBrush(Color.FromArgb(255, 76, 194, 255)); // #4CC2FF cyan
                BtnPinHud.Background = new SolidColorBrush(Color.FromArgb(255, 22, 48, 72));
                BtnPinHud.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 76, 194, 255));
                BrdPinDot.Visibility = Visibility.Visible;
                BtnPinHud.ToolTip = "Mini-Widget Desktop (HUD) ATTIVO - Clicca per staccare";
            }
            else
            {
                IconPinHud.Symbol = SymbolRegular.Pin24;
                IconPinHud.Foreground = new SolidColorBrush(Color.FromArgb(255, 160, 160, 175)); // Grayish default
                BtnPinHud.Background = System.Windows.Media.Brushes.Transparent;
                BtnPinHud.BorderBrush = System.Windows.Media.Brushes.Transparent;
                BrdPinDot.Visibility = Visibility.Collapsed;
                BtnPinHud.ToolTip = "Fissa Mini-Widget sul Desktop (HUD)";
            }
        }

        /// <summary>
        /// Plays a quick press effect and raises OnToggleHudRequested; the pinned look itself
        /// changes only when SetHudPinned is later called.
        /// </summary>
        private void BtnPinHud_Click(object sender, RoutedEventArgs e)
        {
            // Press animation (shrink to 0.82 and back)
            var scaleXAnim = new System.Windows.Media.Animation.DoubleAnimation(1.0, 0.82, TimeSpan.FromMilliseconds(75))
            {
                AutoReverse = true,
                EasingFunction = new System.Windows.Media.Animation.CubicEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut }
            };
            var scaleYAnim = new System.Windows.Media.Animation.DoubleAnimation(1.0, 0.82, TimeSpan.FromMilliseconds(75))
            {
                AutoReverse = true,
                EasingFunction = new System.Windows.Media.Animation.CubicEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut }
            };

            // Both axes shrink to 0.82 over 75 ms and AutoReverse brings them back, 150 ms in
            // total, ending at scale 1.
            TransScalePin.BeginAnimation(System.Windows.Media.ScaleTransform.ScaleXProperty, scaleXAnim);
            TransScalePin.BeginAnimation(System.Windows.Media.ScaleTransform.ScaleYProperty, scaleYAnim);

            // Request the HUD toggle
            OnToggleHudRequested?.Invoke();
        }

        // --- Standard Window handlers ---
        private void Window_Deactivated(object sender, EventArgs e)
        {
            // Clicking away hides the flyout, except while the confirmation overlay is open, so a
            // pending reboot choice is not dismissed by a focus change.
            if (ModalConfirmation.Visibility != Visibility.Visible)
            {
                HideWindow();
            }
        }

        /// <summary>
        /// Hides rather than closes, so the same window instance can be shown again by ShowFlyout.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            HideWindow();
        }

        /// <summary>
        /// Unless IsExplicitShutdown is set, the close is cancelled and turned into a hide, keeping
        /// the window instance alive.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (IsExplicitShutdown)
            {
                return;
            }

            e.Cancel = true;
            HideWindow();
        }

        /// <summary>
        /// Single place for every hide path: the tick timer is stopped so no refresh work runs
        /// while hidden, then the window hides and the working set is trimmed.
        /// </summary>
        private void HideWindow()
        {
            _timer?.Stop();
            base.Hide();

            // Trim the working set while the flyout is hidden
            UptimeHelper.TrimWorkingSet();
        }

        /// <summary>
        /// Shows a busy state, runs RefreshSystemMemory on a thread pool thread and resumes on the
        /// UI thread to update the button. The success text is RefreshPcSuccess formatted with the
        /// returned megabytes and reverts after 3 seconds; on any exception the button returns to
        /// its normal text at once.
        /// </summary>
        private async void BtnRefreshPc_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IconBtnRefresh.Symbol = SymbolRegular.ArrowSync20; // Show executing/spin state
                TxtBtnRefreshPc.Text = "...";

                long reclaimedMb = await System.Threading.Tasks.Task.Run(() => UptimeHelper.RefreshSystemMemory());

                var lang = LocalizationEngine.Current;
                
                IconBtnRefresh.Symbol = SymbolRegular.Checkmark24; // Checkmark success aesthetic
                TxtBtnRefreshPc.Text = string.Format(lang.RefreshPcSuccess, reclaimedMb);

                // Stop then Start restarts the countdown, so a second success within 3 seconds
                // gets a full 3 seconds of feedback.
                _refreshFeedbackTimer.Stop();
                _refreshFeedbackTimer.Start();
            }
            catch
            {
                IconBtnRefresh.Symbol = SymbolRegular.ArrowSync24;
                TxtBtnRefreshPc.Text = LocalizationEngine.Current.BtnRefreshPc;
            }
        }

        private void ChkStartup_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked counts as unchecked, so only an explicit check turns startup on.
            UptimeHelper.SetRunAtStartup(ChkStartup.IsChecked == true);
        }

        /// <summary>
        /// Builds the clipboard text from the same uptime and boot time sources as the display; if
        /// writing the clipboard throws, the button label stays unchanged.
        /// </summary>
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var uptimeSpan = UptimeHelper.GetUptime();
                var bootTime = UptimeHelper.GetBootTime();
                var lang = LocalizationEngine.Current;

                string clipboardStr = UptimeHelper.FormatClipboardCopy(uptimeSpan, bootTime);
                System.Windows.Clipboard.SetText(clipboardStr);

                TxtBtnCopy.Text = lang.CopiedFeedback;
                // Restarting the timer gives each copy its full 1.5 seconds of feedback before the
                // label reverts.
                _copyFeedbackTimer.Stop();
                _copyFeedbackTimer.Start();
            }
            catch
            {
                // Ignore clipboard exceptions
            }
        }
    }
}
