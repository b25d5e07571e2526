/*
 * Runs the program as a single-instance tray application. OnStartup takes a named mutex, builds
 * the main flyout window and the desktop HUD, wires their events to each other, and creates a
 * WinForms tray icon whose left click toggles the flyout and whose right click opens a styled WPF
 * context menu. Two 30-second dispatcher timers refresh the tray tooltip and drive
 * SystemMetricsTracker, whose alert events become balloon tips or a night prompt window. The
 * fields hold the windows, timers and menu items so that check marks, headers and tooltip can be
 * re-synced later, and ShutdownApp and OnExit tear them down.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows.Forms;
using Wpf.Ui.Appearance;
using Wpf.Ui.Controls;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using Separator = System.Windows.Controls.Separator;

namespace SolvaRia
{
    public partial class App : Application
    {
        /// <summary>
        /// Static so it lives for the whole process; it is created owned in OnStartup and released
        /// only in ShutdownApp, on the same UI thread, which ReleaseMutex requires.
        /// </summary>
        private static Mutex? _singleInstanceMutex;
        private NotifyIcon? _notifyIcon;
        private MainWindow? _mainWindow;
        private MiniHudWindow? _miniHud;
        /// <summary>
        /// Created lazily and replaced when no longer loaded, so it may be null for the whole run.
        /// </summary>
        private NightPromptWindow? _nightPrompt;
        private DispatcherTimer? _trayTooltipTimer;
        private DispatcherTimer? _metricsTimer;
        /// <summary>
        /// The menu and its items are kept as fields so headers and check marks can be rewritten
        /// after the menu is built.
        /// </summary>
        private ContextMenu? _trayContextMenu;
        private MenuItem? _startupMenuItem;
        private MenuItem? _showMenuItem;
        private MenuItem? _copyMenuItem;
        private MenuItem? _hudMenuItem;
        private MenuItem? _exitMenuItem;

        public App()
        {
            // Closing or hiding windows never ends the process in this mode; only an explicit
            // Shutdown() does, which is what lets the app keep running with every window hidden.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Global crash logger
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                // Any failure while writing the log is swallowed so the logging itself cannot
                // raise a second exception inside the handler.
                try
                {
                    File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "crash.log"), $"AppDomain Unhandled: {e.ExceptionObject}\n");
                }
                catch { }
            };
            // Only logs: e.Handled is left false, so WPF's default handling of the exception still
            // follows.
            DispatcherUnhandledException += (s, e) =>
            {
                try
                {
                    File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "crash.log"), $"Dispatcher Unhandled: {e.Exception}\n");
                }
                catch { }
            };
        }

        /// <summary>
        /// Every startup step sits in one try block, so a failure at any step shows an error box
        /// and shuts down instead of leaving a half-built tray app.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // 1. Single instance check
                _singleInstanceMutex = new Mutex(true, "Uptime_SingleInstance_Mutex", out bool createdNew);
                // createdNew is false when a mutex with this name already exists, meaning another
                // instance created it.
                if (!createdNew)
                {
                    // Another instance is already running in the tray — inform the user and exit
                    MessageBox.Show(LocalizationEngine.Current.AlreadyRunningNotice, "Uptime", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Shutdown here runs before any window or timer exists, so OnExit meets null
                    // fields and relies on its null checks.
                    Shutdown();
                    return;
                }

                // Base startup runs only after the instance check has passed.
                base.OnStartup(e);

                // 2. Initialize UI Containers
                _mainWindow = new MainWindow();
                _miniHud = new MiniHudWindow();

                // 3. Link toggles
                _mainWindow.OnToggleHudRequested += ToggleHud;
                _miniHud.OnRequestOpenMainWindow += () => ShowFlyout();
                // Keeps the tray check mark and the main window's pin state in step with the HUD
                // whenever the HUD reports a change, whatever triggered it.
                _miniHud.OnHudStateChanged += () =>
                {
                    bool isHudOn = _miniHud?.IsVisible ?? false;
                    if (_hudMenuItem != null)
                    {
                        _hudMenuItem.IsChecked = isHudOn;
                    }
                    _mainWindow?.SetHudPinned(isHudOn);
                };

                // 4. Initialize Tray
                InitializeTrayIcon();

                // 5. Automatically show HUD if "--show-hud" argument is present
                if (e.Args.Length > 0 && Array.Exists(e.Args, a => a.Equals("--show-hud", StringComparison.OrdinalIgnoreCase)))
                {
                    // Runs after InitializeTrayIcon, so the tray menu already exists by then. The
                    // argument is matched case-insensitively anywhere in the argument list.
                    _miniHud.ActivateHud();
                }

                // 6. Setup timer to update tray tooltip every 30 s
                _trayTooltipTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
                // The tooltip is also refreshed on flyout open and on language change, so this
                // timer covers only the idle case.
                _trayTooltipTimer.Tick += (s, ev) => UpdateTrayTooltip();
                _trayTooltipTimer.Start();

                // 7. Setup timer to record usage metrics/sessions and check triggers every 30 s
                _metricsTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
                // The 30 passed here is the elapsed seconds per tick and must match the timer's
                // Interval; changing one without the other makes the tracked durations wrong.
                _metricsTimer.Tick += (s, ev) => SystemMetricsTracker.TickTracker(30);
                _metricsTimer.Start();

                // Subscribe to SystemMetricsTracker alert events
                SystemMetricsTracker.OnHealthBreakRecommended += (duration) =>
                {
                    // The first argument is the balloon timeout in milliseconds; the
                    // null-conditional call skips the tip if the tray icon is missing.
                    _notifyIcon?.ShowBalloonTip(6000, "Uptime - Promemoria Pausa", "Sei attivo da oltre 3 ore consecutive! Fai una breve pausa per riposare gli occhi.", ToolTipIcon.Info);
                };

                SystemMetricsTracker.OnMilestoneReached += (milestone) =>
                {
                    _notifyIcon?.ShowBalloonTip(7000, "Uptime - Traguardo Raggiunto! 🏆", $"Congratulazioni! Il tuo PC ha raggiunto il traguardo di {milestone} di stabilità ininterrotta!", ToolTipIcon.Info);
                };

                SystemMetricsTracker.OnNightIdleDetected += () =>
                {
                    // Invoke runs the window work on the UI thread whichever thread raises the
                    // event, and runs it inline when already on the UI thread.
                    Dispatcher.Invoke(() =>
                    {
                        // A closed WPF Window cannot be shown again, so a new prompt is built when
                        // none exists or the previous one is no longer loaded; an open one is
                        // reused.
                        if (_nightPrompt == null || !_nightPrompt.IsLoaded)
                        {
                            _nightPrompt = new NightPromptWindow();
                        }
                        _nightPrompt.ShowPrompt();
                    });
                };

                // 8. Optimize RAM footprint
                UptimeHelper.TrimWorkingSet();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore durante l'avvio di Uptime: " + ex.Message, "Uptime Errore", MessageBoxButton.OK, MessageBoxImage.Error);
                Shutdown();
            }
        }

        // ── TRAY & ICON ──────────────────────────────────────────────────────────

        private void InitializeTrayIcon()
        {
            // The initial text goes through SafeTooltip because NotifyIcon rejects text longer
            // than its limit.
            _notifyIcon = new NotifyIcon
            {
                Icon = LoadAppIcon(),
                Visible = true,
                Text = SafeTooltip(UptimeHelper.FormatTrayTooltip(UptimeHelper.GetUptime()))
            };

            // The menu is built before the click handler is attached, and after _miniHud exists,
            // so the HUD item's first check state reads a real window.
            CreateTrayContextMenu();

            // Mouse Events: Left-click for flyout, Right-click for context menu
            _notifyIcon.MouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    ShowFlyout();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    ShowTrayContextMenu();
                }
            };

            // Subscribe to language changes for tray updating
            LocalizationEngine.OnLanguageChanged += UpdateLocalizedTray;
        }

        private void CreateTrayContextMenu()
        {
            _trayContextMenu = new ContextMenu();
            // TryFindResource returns null when the key is missing, and the "as Style" cast keeps
            // that null, so the default style applies instead of failing.
            _trayContextMenu.Style = TryFindResource("FluentTrayContextMenuStyle") as Style;

            var menuItemStyle = TryFindResource("FluentTrayMenuItemStyle") as Style;
            var dangerMenuItemStyle = TryFindResource("FluentTrayMenuItemDangerStyle") as Style;
            var separatorStyle = TryFindResource("FluentTraySeparatorStyle") as Style;

            // The language is read once here; later switches reach the items only through
            // UpdateLocalizedTray.
            var lang = LocalizationEngine.Current;

            // 1. Apri
            _showMenuItem = new MenuItem
            {
                Header = lang.ShowMenu,
                FontWeight = FontWeights.SemiBold,
                Style = menuItemStyle,
                Icon = new SymbolIcon
                {
                    Symbol = SymbolRegular.ArrowExpand16,
                    Foreground = new SolidColorBrush(Color.FromRgb(76, 194, 255)),
                    FontSize = 15
                }
            };
            _showMenuItem.Click += (s, e) => ShowFlyout();
            _trayContextMenu.Items.Add(_showMenuItem);

            // 2. Copia Uptime
            _copyMenuItem = new MenuItem
            {
                Header = lang.CopyMenu,
                Style = menuItemStyle,
                Icon = new SymbolIcon
                {
                    Symbol = SymbolRegular.Copy16,
                    Foreground = new SolidColorBrush(Color.FromRgb(190, 195, 205)),
                    FontSize = 15
                }
            };
            _copyMenuItem.Click += (s, e) =>
            {
                var up = UptimeHelper.GetUptime();
                var boot = UptimeHelper.GetBootTime();
                // Text is built from uptime and boot time read at click time, not from the cached
                // tooltip.
                var text = UptimeHelper.FormatClipboardCopy(up, boot);
                // Clipboard.SetText throws while another process holds the clipboard open; the
                // copy is skipped then, since an unhandled exception would end the tray process.
                try
                {
                    System.Windows.Clipboard.SetText(text);
                }
                catch
                {
                    // Ignore clipboard exceptions
                }
            };
            _trayContextMenu.Items.Add(_copyMenuItem);

            _trayContextMenu.Items.Add(new Separator { Style = separatorStyle });

            // 3. HUD Toggle
            _hudMenuItem = new MenuItem
            {
                Header = "Mini-Widget Desktop (HUD)",
                IsCheckable = true,
                IsChecked = _miniHud?.IsVisible ?? false,
                Style = menuItemStyle,
                Icon = new SymbolIcon
                {
                    Symbol = SymbolRegular.TvUsb24,
                    Foreground = new SolidColorBrush(Color.FromRgb(190, 195, 205)),
                    FontSize = 15
                }
            };
            // IsCheckable flips IsChecked before Click fires, but ToggleHud then sets the mark
            // from the HUD state it actually changed, so the two cannot drift.
            _hudMenuItem.Click += (s, e) =>
            {
                ToggleHud();
            };
            _trayContextMenu.Items.Add(_hudMenuItem);

            // 4. Avvio con Windows
            _startupMenuItem = new MenuItem
            {
                Header = lang.StartupOption,
                IsCheckable = true,
                IsChecked = UptimeHelper.IsRunAtStartup(),
                Style = menuItemStyle,
                Icon = new SymbolIcon
                {
                    Symbol = SymbolRegular.Power24,
                    Foreground = new SolidColorBrush(Color.FromRgb(190, 195, 205)),
                    FontSize = 15
                }
            };
            _startupMenuItem.Click += (s, e) =>
            {
                if (_startupMenuItem != null)
                {
                    // By the time Click runs, IsCheckable has already flipped IsChecked, so it
                    // holds the newly wanted setting rather than the old one.
                    UptimeHelper.SetRunAtStartup(_startupMenuItem.IsChecked);
                }
            };
            _trayContextMenu.Items.Add(_startupMenuItem);

            _trayContextMenu.Items.Add(new Separator { Style = separatorStyle });

            // 5. Esci
            _exitMenuItem = new MenuItem
            {
                Header = lang.ExitMenu,
                Style = dangerMenuItemStyle,
                Icon = new SymbolIcon
                {
                    Symbol = SymbolRegular.Dismiss24,
                    Foreground = new SolidColorBrush(Color.FromRgb(255, 120, 120)),
                    FontSize = 15
                }
            };
            _exitMenuItem.Click += (s, e) => ShutdownApp();
            _trayContextMenu.Items.Add(_exitMenuItem);
        }

        /// <summary>
        /// Both check marks are re-read on every open because the startup setting and HUD
        /// visibility may have changed since the menu was built.
        /// </summary>
        private void ShowTrayContextMenu()
        {
            if (_trayContextMenu == null) return;

            // Sync check marks on current values
            if (_startupMenuItem != null)
            {
                _startupMenuItem.IsChecked = UptimeHelper.IsRunAtStartup();
            }
            if (_hudMenuItem != null)
            {
                _hudMenuItem.IsChecked = _miniHud?.IsVisible ?? false;
            }

            // Focus Uptime if popup closes, allowing natural click-away behavior
            if (_mainWindow != null)
            {
                // EnsureHandle creates the native window handle even if the main window has never
                // been shown, so there is always a handle to bring to the foreground.
                var hwnd = new System.Windows.Interop.WindowInteropHelper(_mainWindow).EnsureHandle();
                SetForegroundWindow(hwnd);
            }

            // Open context menu at current cursor position
            _trayContextMenu.Placement = PlacementMode.MousePoint;
            _trayContextMenu.IsOpen = true;
        }

        /// <summary>
        /// The action depends on current HUD visibility, so repeated calls alternate between
        /// activating and deactivating; the tray check mark is set to match.
        /// </summary>
        private void ToggleHud()
        {
            if (_miniHud == null) return;

            if (_miniHud.IsVisible)
            {
                _miniHud.DeactivateHud();
                if (_hudMenuItem != null)
                {
                    _hudMenuItem.IsChecked = false;
                }
            }
            else
            {
                _miniHud.ActivateHud();
                if (_hudMenuItem != null)
                {
                    _hudMenuItem.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// The HUD item is not touched here because its header is a fixed literal, not a localized
        /// string.
        /// </summary>
        private void UpdateLocalizedTray()
        {
            var lang = LocalizationEngine.Current;

            if (_showMenuItem != null) _showMenuItem.Header = lang.ShowMenu;
            if (_copyMenuItem != null) _copyMenuItem.Header = lang.CopyMenu;
            if (_startupMenuItem != null) _startupMenuItem.Header = lang.StartupOption;
            if (_exitMenuItem != null) _exitMenuItem.Header = lang.ExitMenu;

            UpdateTrayTooltip();
        }

        /// <summary>
        /// Acts as a toggle: a click while the flyout is visible only hides it. Before showing, the
        /// tooltip, startup check mark and HUD pin state are refreshed so the flyout opens with
        /// current values.
        /// </summary>
        private void ShowFlyout()
        {
            if (_mainWindow == null) return;

            if (_mainWindow.IsVisible)
            {
                _mainWindow.Hide();
                return;
            }

            // Update tray display text on open for perfect real-time sync
            UpdateTrayTooltip();

            if (_startupMenuItem != null)
            {
                _startupMenuItem.IsChecked = UptimeHelper.IsRunAtStartup();
            }

            bool isHudPinned = _miniHud?.IsVisible ?? false;
            _mainWindow.SetHudPinned(isHudPinned);
            _mainWindow.ShowFlyout();
        }

        private void UpdateTrayTooltip()
        {
            if (_notifyIcon != null)
            {
                TimeSpan up = UptimeHelper.GetUptime();
                string tooltip = UptimeHelper.FormatTrayTooltip(up);
                _notifyIcon.Text = SafeTooltip(tooltip);
            }
        }

        /// <summary>
        /// Null or empty text falls back to "Uptime"; longer text keeps its first 63 characters, so
        /// an 80-character tooltip becomes 63 characters and one of 40 passes through unchanged.
        /// </summary>
        private static string SafeTooltip(string text)
        {
            if (string.IsNullOrEmpty(text)) return "Uptime";
            return text.Length > 63 ? text.Substring(0, 63) : text;
        }

        /// <summary>
        /// Any exception from reading either icon source is swallowed and the drawn clock is used,
        /// so this never throws and never returns null.
        /// </summary>
        private static System.Drawing.Icon LoadAppIcon()
        {
            // Prefer an app.ico file next to the executable, then the executable's own icon
            try
            {
                string icoPath = System.IO.Path.Combine(AppContext.BaseDirectory, "app.ico");
                if (System.IO.File.Exists(icoPath))
                {
                    return new System.Drawing.Icon(icoPath);
                }

                if (Environment.ProcessPath != null)
                {
                    var appIcon = System.Drawing.Icon.ExtractAssociatedIcon(Environment.ProcessPath);
                    if (appIcon != null) return appIcon;
                }
            }
            catch { }

            return CreateClockIcon();
        }

        /// <summary>Programmatically draws a clean clock icon for the system tray (fallback only).</summary>
        private static System.Drawing.Icon CreateClockIcon()
        {
            // On the 32×32 canvas the dark disc spans pixels 1–30 and the ring 2–29; both hands
            // start at the centre (15.5, 15.5), one rising 7.5 px to y=8 and a shorter one running
            // 5.5 px right to x=21, with a 4 px dot centred on the same point.
            using var bmp = new System.Drawing.Bitmap(32, 32);
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.Clear(System.Drawing.Color.Transparent);

                // Outer circle background (dark/modern)
                using (var bgBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(30, 30, 30)))
                {
                    g.FillEllipse(bgBrush, 1, 1, 29, 29);
                }

                // Blue outline ring
                using (var ringPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(76, 194, 255), 2.5f))
                {
                    g.DrawEllipse(ringPen, 2, 2, 27, 27);

                    // Clock hands
                    using (var handPen = new System.Drawing.Pen(System.Drawing.Color.White, 2.2f) { StartCap = System.Drawing.Drawing2D.LineCap.Round, EndCap = System.Drawing.Drawing2D.LineCap.Round })
                    {
                        // Hour & Minute hands
                        g.DrawLine(handPen, 15.5f, 15.5f, 15.5f, 8f);
                        g.DrawLine(handPen, 15.5f, 15.5f, 21f, 15.5f);

                        // Center pivot point
                        using (var pivotBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(76, 194, 255)))
                        {
                            g.FillEllipse(pivotBrush, 13.5f, 13.5f, 4f, 4f);
                        }
                    }
                }
            }

            // GetHicon creates an unmanaged icon handle that Icon.FromHandle does not take
            // ownership of; the clone is returned so the handle can be destroyed in finally
            // without invalidating the result.
            IntPtr hIcon = bmp.GetHicon();
            try
            {
                using var nativeIcon = System.Drawing.Icon.FromHandle(hIcon);
                return (System.Drawing.Icon)nativeIcon.Clone();
            }
            finally
            {
                DestroyIcon(hIcon);
            }
        }

        /// <summary>
        /// Frees the handle from GetHicon, which the managed Icon wrapper would otherwise leave
        /// allocated.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Used only to bring the process forward before opening the tray menu.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Timers stop first so no tick runs against windows being closed. Hiding the tray icon
        /// before disposing removes it from the notification area. Shutdown then raises OnExit,
        /// which repeats the same teardown steps.
        /// </summary>
        private void ShutdownApp()
        {
            _trayTooltipTimer?.Stop();
            _metricsTimer?.Stop();
            _miniHud?.Close();
            _nightPrompt?.Close();
            if (_mainWindow != null)
            {
                // Set before Close so the flag is already true when the window's closing runs.
                _mainWindow.IsExplicitShutdown = true;
                _mainWindow.Close();
            }
            if (_notifyIcon != null)
            {
                _notifyIcon.Visible = false;
                _notifyIcon.Dispose();
            }
            _singleInstanceMutex?.ReleaseMutex();
            Shutdown();
        }

        /// <summary>
        /// Also covers exits that never pass through ShutdownApp, such as the early Shutdown calls
        /// in OnStartup; every field is null-checked because startup may have stopped before it was
        /// set.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            if (_mainWindow != null)
            {
                _mainWindow.IsExplicitShutdown = true;
                _mainWindow.Close();
            }
            _trayTooltipTimer?.Stop();
            _metricsTimer?.Stop();
            _miniHud?.Close();
            _nightPrompt?.Close();
            if (_notifyIcon != null)
            {
                _notifyIcon.Visible = false;
                _notifyIcon.Dispose();
            }
            base.OnExit(e);
        }
    }
}
