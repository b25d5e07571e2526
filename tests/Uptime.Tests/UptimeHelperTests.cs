/*
 * Checks the uptime helper against the live system clock and against the language chosen in
 * LocalizationEngine.Current. The boot time plus the uptime must land within a second of now. The
 * same durations are then formatted under two languages to show that the display, tooltip and
 * clipboard texts follow the current profile, and the original language is restored in finally.
 */
using System;
using System.Linq;
using SolvaRia;
using Xunit;

namespace Uptime.Tests
{
    [Collection("Current language")]
    public class UptimeHelperTests
    {
        [Fact]
        public void BootTimePlusUptime_IsNow()
        {
            var boot = UptimeHelper.GetBootTime();
            var uptime = UptimeHelper.GetUptime();

            Assert.True(uptime > TimeSpan.Zero);
            // Duration makes the difference absolute, so the check allows drift of up to one
            // second in either direction between the two reads.
            Assert.InRange((DateTime.Now - uptime - boot).Duration(), TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void Texts_FollowTheChosenLanguage()
        {
            var original = LocalizationEngine.Current;
            var boot = new DateTime(2026, 3, 5, 14, 7, 0);
            try
            {
                LocalizationEngine.Current = LocalizationEngine.SupportedLanguages.Single(l => l.Id == "en");
                Assert.Equal(("1 day, 0 hours", "5 minutes, 3 seconds"), UptimeHelper.FormatDisplay(new TimeSpan(1, 0, 5, 3)));
                Assert.Equal("Uptime: 1d 03h 04m 05s", UptimeHelper.FormatTrayTooltip(new TimeSpan(1, 3, 4, 5)));
                // Contains checks only the text up to the minutes of the boot time, so anything
                // the English culture adds after them is not pinned.
                Assert.Contains("Uptime: 1 day, 0 hours, 5 minutes, 3 seconds (last system boot: 3/5/2026 2:07", UptimeHelper.FormatClipboardCopy(new TimeSpan(1, 0, 5, 3), boot));

                LocalizationEngine.Current = LocalizationEngine.SupportedLanguages.Single(l => l.Id == "it");
                Assert.Equal(("1 giorno, 0 ore", "5 minuti, 3 secondi"), UptimeHelper.FormatDisplay(new TimeSpan(1, 0, 5, 3)));
                // The Italian profile shortens days to "g" where English uses "d", and keeps the
                // same zero-padded hours, minutes and seconds.
                Assert.Equal("Uptime: 1g 03h 04m 05s", UptimeHelper.FormatTrayTooltip(new TimeSpan(1, 3, 4, 5)));
                Assert.Equal("Uptime: 1 giorno, 0 ore, 5 minuti, 3 secondi (ultimo avvio del pc: 05/03/2026 14:07)",
                    UptimeHelper.FormatClipboardCopy(new TimeSpan(1, 0, 5, 3), boot));
            }
            finally
            {
                LocalizationEngine.Current = original;
            }
        }
    }
}
