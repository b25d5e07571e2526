using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace SolvaRia
{
    /// <summary>
    /// Counts active and idle time, keeps the longest uptime, raises the milestone, break and
    /// night alerts, and runs the power actions. App.cs drives it with TickTracker every 30 s.
    /// </summary>
    public static class SystemMetricsTracker
    {
        /// <summary>Raised with the text of the day count, for example "7 giorni".</summary>
        public static event Action<string>? OnMilestoneReached;
        /// <summary>Raised with the length of the active stretch.</summary>
        public static event Action<TimeSpan>? OnHealthBreakRecommended;
        public static event Action? OnNightIdleDetected;

        /// <summary>The same days as MainWindow's milestone pills.</summary>
        private static readonly int[] MilestoneDays = { 1, 3, 7, 14, 30, 60, 100 };
        private static readonly TimeSpan IdleAfter = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan BreakAfter = TimeSpan.FromHours(3);
        private static readonly TimeSpan NightIdleAfter = TimeSpan.FromMinutes(30);

        /// <summary>Written by the setup; 0 turns the break and night alerts off.</summary>
        private const string SettingsKeyPath = @"Software\Uptime";
        private const string SmartAlertsValueName = "SmartAlerts";

        private static MetricsData? _data;
        private static TimeSpan? _lastUptime;
        private static TimeSpan _activeStretch;
        private static bool _breakRaised;
        private static bool _nightRaised;
        private static TimeSpan? _bootDuration;
        private static DateTime? _shutdownDeadline;

        /// <summary>What metrics.json holds. The active and idle totals belong to BootTime.</summary>
        private sealed class MetricsData
        {
            public DateTime BootTime { get; set; }
            public double ActiveSeconds { get; set; }
            public double IdleSeconds { get; set; }
            public double BestUptimeSeconds { get; set; }
            public DateTime BestBootTime { get; set; }
        }

        /// <summary>
        /// Read on every use rather than once, so the path follows the profile folder of the
        /// user that runs the program.
        /// </summary>
        private static string MetricsPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Uptime", "metrics.json");

        /// <summary>
        /// Reads the input, the clock and the smart-alerts choice, then counts the tick. The
        /// seconds must match the timer's interval.
        /// </summary>
        public static void TickTracker(int seconds)
        {
            Tick(seconds, DateTime.Now, UptimeHelper.GetUptime(), GetTimeSinceLastInput(), AreSmartAlertsEnabled());
        }

        /// <summary>
        /// The rules of one tick, fed with what TickTracker read: the local time, the uptime, the
        /// time since the last keyboard or mouse input, and whether smart alerts are on.
        /// </summary>
        internal static void Tick(int seconds, DateTime now, TimeSpan uptime, TimeSpan sinceLastInput, bool smartAlerts)
        {
            var data = GetData(now - uptime);

            // Active and idle, and the active stretch that an idle tick ends
            if (sinceLastInput >= IdleAfter)
            {
                data.IdleSeconds += seconds;
                _activeStretch = TimeSpan.Zero;
                _breakRaised = false;
            }
            else
            {
                data.ActiveSeconds += seconds;
                _activeStretch += TimeSpan.FromSeconds(seconds);
                if (_activeStretch >= BreakAfter && !_breakRaised && smartAlerts)
                {
                    _breakRaised = true;
                    OnHealthBreakRecommended?.Invoke(_activeStretch);
                }
            }

            // Night idle: once per idle period; input ends the period and re-arms it
            if (sinceLastInput < NightIdleAfter)
            {
                _nightRaised = false;
            }
            else if ((now.Hour >= 23 || now.Hour < 6) && !_nightRaised && smartAlerts)
            {
                _nightRaised = true;
                OnNightIdleDetected?.Invoke();
            }

            // Milestones passed since the previous tick; the first tick looks back one interval
            TimeSpan previous = _lastUptime ?? uptime - TimeSpan.FromSeconds(seconds);
            _lastUptime = uptime;
            foreach (int days in MilestoneDays)
            {
                if (previous.TotalDays < days && uptime.TotalDays >= days)
                {
                    OnMilestoneReached?.Invoke(LocalizationEngine.Current.PluralDays(days));
                }
            }

            if (uptime.TotalSeconds > data.BestUptimeSeconds)
            {
                data.BestUptimeSeconds = uptime.TotalSeconds;
                data.BestBootTime = now - uptime;
            }

            Save(data);
        }

        /// <summary>
        /// The totals of the current boot; the percentage is the active share, 0 while nothing
        /// has been counted.
        /// </summary>
        public static (TimeSpan Active, TimeSpan Idle, double ActivePercentage) GetActiveVsIdle()
        {
            var data = GetData(UptimeHelper.GetBootTime());
            double total = data.ActiveSeconds + data.IdleSeconds;
            double percentage = total > 0 ? data.ActiveSeconds / total * 100 : 0;
            return (TimeSpan.FromSeconds(data.ActiveSeconds), TimeSpan.FromSeconds(data.IdleSeconds), percentage);
        }

        /// <summary>
        /// The longest uptime seen and the boot time of that session. The running session counts
        /// as seen, so the record is right before the first tick too.
        /// </summary>
        public static (TimeSpan Uptime, DateTime BootTime) GetPersonalBest()
        {
            var uptime = UptimeHelper.GetUptime();
            var bootTime = DateTime.Now - uptime;
            var data = GetData(bootTime);
            if (uptime.TotalSeconds > data.BestUptimeSeconds)
            {
                return (uptime, bootTime);
            }
            return (TimeSpan.FromSeconds(data.BestUptimeSeconds), data.BestBootTime);
        }

        /// <summary>
        /// How long the last boot took to reach the desktop: the start of the earliest explorer.exe
        /// less the boot time. It is read once per run, as it can't change within a boot; "—" when
        /// it can't be read.
        /// </summary>
        public static string GetBootDurationString()
        {
            if (_bootDuration == null)
            {
                try
                {
                    var explorers = Process.GetProcessesByName("explorer");
                    if (explorers.Length > 0)
                    {
                        DateTime firstStart = explorers.Min(p => p.StartTime);
                        var duration = firstStart - UptimeHelper.GetBootTime();
                        if (duration > TimeSpan.Zero) _bootDuration = duration;
                    }
                    foreach (var p in explorers) p.Dispose();
                }
                catch { }
            }

            if (_bootDuration is not TimeSpan d) return "—";
            var lang = LocalizationEngine.Current;
            return d.TotalMinutes >= 1
                ? $"{(int)d.TotalMinutes}{lang.MinutesSymbol} {d.Seconds:D2}{lang.SecondsSymbol}"
                : $"{d.Seconds}{lang.SecondsSymbol}";
        }

        // --- Power actions, through shutdown.exe ---
        public static void RebootToBios() => RunShutdown("/r /fw /t 0");

        public static void CleanReboot() => RunShutdown("/r /t 0");

        public static void StartShutdownTimer(int minutes)
        {
            RunShutdown($"/s /t {minutes * 60}");
            _shutdownDeadline = DateTime.Now.AddMinutes(minutes);
        }

        public static void CancelShutdownTimer()
        {
            RunShutdown("/a");
            _shutdownDeadline = null;
        }

        public static bool IsShutdownTimerActive => _shutdownDeadline is DateTime deadline && DateTime.Now < deadline;

        private static void RunShutdown(string arguments)
        {
            using var process = Process.Start(new ProcessStartInfo("shutdown", arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            });
        }

        /// <summary>
        /// Loads metrics.json on first use. Boot times read at different moments differ by a few
        /// milliseconds, and by more when the clock is set, so a boot time within a minute of the
        /// stored one is the same boot; any other starts the totals at zero.
        /// </summary>
        private static MetricsData GetData(DateTime bootTime)
        {
            _data ??= Load();
            if (Math.Abs((_data.BootTime - bootTime).TotalMinutes) >= 1)
            {
                _data.BootTime = bootTime;
                _data.ActiveSeconds = 0;
                _data.IdleSeconds = 0;
            }
            return _data;
        }

        /// <summary>A missing or unreadable file starts from nothing.</summary>
        private static MetricsData Load()
        {
            try
            {
                return JsonSerializer.Deserialize<MetricsData>(File.ReadAllText(MetricsPath)) ?? new MetricsData();
            }
            catch { return new MetricsData(); }
        }

        /// <summary>A failed write is swallowed; the figures stay in memory for this run.</summary>
        private static void Save(MetricsData data)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(MetricsPath)!);
                File.WriteAllText(MetricsPath, JsonSerializer.Serialize(data));
            }
            catch { }
        }

        /// <summary>A missing value leaves the alerts on.</summary>
        private static bool AreSmartAlertsEnabled()
        {
            try
            {
                using var key = Registry.CurrentUser.OpenSubKey(SettingsKeyPath, false);
                return key?.GetValue(SmartAlertsValueName) is not int value || value != 0;
            }
            catch { return true; }
        }

        /// <summary>
        /// GetLastInputInfo gives the TickCount of the last input; both are 32-bit millisecond
        /// counters, so the unsigned difference stays right across their wrap.
        /// </summary>
        private static TimeSpan GetTimeSinceLastInput()
        {
            var info = new LastInputInfo { cbSize = (uint)Marshal.SizeOf<LastInputInfo>() };
            if (!GetLastInputInfo(ref info)) return TimeSpan.Zero;
            return TimeSpan.FromMilliseconds(unchecked((uint)Environment.TickCount - info.dwTime));
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LastInputInfo
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LastInputInfo plii);
    }
}
