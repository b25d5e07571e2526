/*
 * Drives the metrics tracker through Tick calls with chosen tick lengths, clock times, uptimes,
 * idle times and the alerts flag, then reads its totals and events. Tracker state lives in statics
 * and a metrics file, so each test builds its own preconditions with ticks first, for example a
 * 40-day uptime or an idle tick to start a fresh stretch, instead of relying on earlier tests.
 * Every handler is detached in finally, and the language is restored where it was changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolvaRia;
using Xunit;

namespace Uptime.Tests
{
    /// <summary>
    /// The tracker keeps its state in statics and in %AppData%\Uptime\metrics.json. On Linux that
    /// folder is XDG_CONFIG_HOME, which is pointed at a temporary folder before any tick.
    /// </summary>
    [Collection("Current language")]
    public class SystemMetricsTrackerTests
    {
        /// <summary>
        /// Idle time passed to Tick: zero means input just happened.
        /// </summary>
        private static readonly TimeSpan Active = TimeSpan.Zero;
        /// <summary>
        /// Six minutes without input counts as idle in the totals and ends an active stretch for
        /// the break alert.
        /// </summary>
        private static readonly TimeSpan Idle = TimeSpan.FromMinutes(6);
        /// <summary>
        /// Thirty-one minutes of idle time is enough for the night prompt, while 29 minutes is not.
        /// </summary>
        private static readonly TimeSpan NightIdle = TimeSpan.FromMinutes(31);
        /// <summary>
        /// 15:00 lies outside the 23-to-6 night window, so ticks at this time cannot raise the
        /// night prompt.
        /// </summary>
        private static readonly DateTime Afternoon = new DateTime(2026, 6, 1, 15, 0, 0);

        static SystemMetricsTrackerTests()
        {
            // The static constructor runs before the first test instance is created, so every tick
            // writes its metrics file under this fresh temporary folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("uptime-tests").FullName);
        }

        [Fact]
        public void ActiveAndIdle_BelongToTheCurrentBoot()
        {
            // A tick from another boot, then ticks of this one: the totals start again at zero.
            SystemMetricsTracker.Tick(30, DateTime.Now, TimeSpan.FromDays(40), Active, true);
            for (int i = 0; i < 3; i++)
            {
                SystemMetricsTracker.Tick(30, DateTime.Now, UptimeHelper.GetUptime(), Active, true);
            }
            SystemMetricsTracker.Tick(30, DateTime.Now, UptimeHelper.GetUptime(), Idle, true);

            var (active, idle, percentage) = SystemMetricsTracker.GetActiveVsIdle();
            // Three active ticks of 30 seconds give 90 s and one idle tick gives 30 s, so the
            // active share is 90 / 120 = 75 %.
            Assert.Equal(TimeSpan.FromSeconds(90), active);
            Assert.Equal(TimeSpan.FromSeconds(30), idle);
            Assert.Equal(75, percentage, 3);
        }

        [Fact]
        public void HealthBreak_IsRaisedOnceAStretchAndAnIdleTickEndsTheStretch()
        {
            var raised = new List<TimeSpan>();
            Action<TimeSpan> handler = raised.Add;
            SystemMetricsTracker.OnHealthBreakRecommended += handler;
            try
            {
                // The idle tick ends any stretch left by earlier tests, so counting starts from
                // zero here.
                SystemMetricsTracker.Tick(30, Afternoon, TimeSpan.FromHours(5), Idle, true);
                // The first argument is the tick length in seconds, so this brings the stretch to
                // 30 s short of three hours and nothing is raised yet.
                SystemMetricsTracker.Tick(3 * 3600 - 30, Afternoon, TimeSpan.FromHours(5), Active, true);
                Assert.Empty(raised);

                SystemMetricsTracker.Tick(30, Afternoon, TimeSpan.FromHours(5), Active, true);
                SystemMetricsTracker.Tick(30, Afternoon, TimeSpan.FromHours(5), Active, true);
                // The next 30 s reaches exactly three hours and raises once with that length. The
                // tick after it, at 3 h 30 s, raises nothing more.
                Assert.Equal(new[] { TimeSpan.FromHours(3) }, raised);

                SystemMetricsTracker.Tick(30, Afternoon, TimeSpan.FromHours(5), Idle, true);
                // After an idle tick, a fresh three-hour stretch raises a second time.
                SystemMetricsTracker.Tick(3 * 3600, Afternoon, TimeSpan.FromHours(5), Active, true);
                Assert.Equal(2, raised.Count);
            }
            finally
            {
                SystemMetricsTracker.OnHealthBreakRecommended -= handler;
            }
        }

        [Fact]
        public void NightIdle_IsRaisedOncePerIdlePeriodBetween23And6()
        {
            int raised = 0;
            Action handler = () => raised++;
            SystemMetricsTracker.OnNightIdleDetected += handler;
            try
            {
                SystemMetricsTracker.Tick(30, Afternoon, TimeSpan.FromHours(5), Active, true);
                // Even a 31-minute idle at 15:00 raises nothing, because the hour is outside the
                // night window.
                SystemMetricsTracker.Tick(30, Afternoon, TimeSpan.FromHours(5), NightIdle, true);
                Assert.Equal(0, raised);

                var night = new DateTime(2026, 6, 1, 23, 30, 0);
                SystemMetricsTracker.Tick(30, night, TimeSpan.FromHours(5), TimeSpan.FromMinutes(29), true);
                Assert.Equal(0, raised);
                SystemMetricsTracker.Tick(30, night, TimeSpan.FromHours(5), NightIdle, true);
                // Six hours later the clock reads 05:30, still inside the window, but the same
                // idle period does not raise again.
                SystemMetricsTracker.Tick(30, night.AddHours(6), TimeSpan.FromHours(5), NightIdle, true);
                Assert.Equal(1, raised);

                // Input ends the idle period and arms the prompt again.
                SystemMetricsTracker.Tick(30, night.AddHours(6), TimeSpan.FromHours(5), Active, true);
                SystemMetricsTracker.Tick(30, night.AddHours(6), TimeSpan.FromHours(5), NightIdle, true);
                Assert.Equal(2, raised);
            }
            finally
            {
                SystemMetricsTracker.OnNightIdleDetected -= handler;
            }
        }

        [Fact]
        public void SmartAlertsOff_SilencesTheBreakAndNightAlerts()
        {
            int raised = 0;
            Action<TimeSpan> onBreak = _ => raised++;
            Action onNight = () => raised++;
            SystemMetricsTracker.OnHealthBreakRecommended += onBreak;
            SystemMetricsTracker.OnNightIdleDetected += onNight;
            try
            {
                var night = new DateTime(2026, 6, 2, 2, 0, 0);
                SystemMetricsTracker.Tick(30, night, TimeSpan.FromHours(5), Idle, false);
                // A four-hour active stretch at 02:00 would pass the three-hour break limit and
                // the night prompt would follow. With the last argument false, neither raises.
                SystemMetricsTracker.Tick(4 * 3600, night, TimeSpan.FromHours(5), Active, false);
                SystemMetricsTracker.Tick(30, night, TimeSpan.FromHours(5), NightIdle, false);
                Assert.Equal(0, raised);
            }
            finally
            {
                SystemMetricsTracker.OnHealthBreakRecommended -= onBreak;
                SystemMetricsTracker.OnNightIdleDetected -= onNight;
            }
        }

        [Fact]
        public void Milestone_IsRaisedOnceWhenTheUptimePassesIt()
        {
            var original = LocalizationEngine.Current;
            var raised = new List<string>();
            Action<string> handler = raised.Add;
            SystemMetricsTracker.OnMilestoneReached += handler;
            try
            {
                // The expected text "7 days" assumes the profile at index 1 yields English
                // milestone names.
                LocalizationEngine.Current = LocalizationEngine.SupportedLanguages[1];
                var justBefore = TimeSpan.FromDays(7) - TimeSpan.FromSeconds(10);
                // The uptime starts 10 s before seven days, then steps 30 s per tick: the second
                // tick crosses the mark and raises, and the third is already past it and stays
                // silent.
                SystemMetricsTracker.Tick(30, Afternoon, justBefore, Active, true);
                SystemMetricsTracker.Tick(30, Afternoon.AddSeconds(30), justBefore + TimeSpan.FromSeconds(30), Active, true);
                SystemMetricsTracker.Tick(30, Afternoon.AddSeconds(60), justBefore + TimeSpan.FromSeconds(60), Active, true);

                Assert.Equal(new[] { "7 days" }, raised);
            }
            finally
            {
                SystemMetricsTracker.OnMilestoneReached -= handler;
                LocalizationEngine.Current = original;
            }
        }

        [Fact]
        public void PersonalBest_KeepsTheLongestUptimeAndItsBoot()
        {
            var now = new DateTime(2026, 6, 3, 12, 0, 0);
            // 900 days is larger than any uptime an earlier test or real run could have stored, so
            // this tick becomes the best whatever the file held.
            SystemMetricsTracker.Tick(30, now, TimeSpan.FromDays(900), Active, true);
            SystemMetricsTracker.Tick(30, now.AddDays(1), TimeSpan.FromDays(2), Active, true);

            var (uptime, boot) = SystemMetricsTracker.GetPersonalBest();
            Assert.Equal(TimeSpan.FromDays(900), uptime);
            // The stored boot is the tick's clock time minus its uptime, and the later, shorter
            // uptime does not replace it.
            Assert.Equal(now - TimeSpan.FromDays(900), boot);
        }
    }
}
