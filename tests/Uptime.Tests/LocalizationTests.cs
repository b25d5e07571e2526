/*
 * Checks the language profiles' text formatting and the two language switches,
 * LocalizationEngine.Current and SetupLocalization.Current. Each profile is looked up by its Id,
 * fed fixed durations or counts, and its output is compared with exact strings. The switch tests
 * set a language, count OnLanguageChanged raises, and in a finally block detach the handler and
 * restore the original language so later tests in the shared collection see the starting state.
 */
using System;
using System.Linq;
using SolvaRia;
using UptimeSetup;
using Xunit;

namespace Uptime.Tests
{
    /// <summary>
    /// Every test that reads or sets a static Current runs in this collection, one at a time,
    /// and puts the language back.
    /// </summary>
    [CollectionDefinition("Current language")]
    public class CurrentLanguageCollection
    {
    }

    [Collection("Current language")]
    public class LocalizationTests
    {
        /// <summary>
        /// Single throws unless exactly one supported profile has this Id, so a missing or
        /// duplicated language fails the test at once.
        /// </summary>
        private static LanguageProfile Profile(string id) => LocalizationEngine.SupportedLanguages.Single(l => l.Id == id);

        [Fact]
        public void FormatDisplay_ShowsDaysOnlyFromOneDayAndMinutesEvenAtZero()
        {
            var it = Profile("it");

            // With one day or more, the first line holds days and hours and the second holds
            // minutes and seconds. Without days, the first line moves down to hours and minutes.
            // Under an hour it is just "0 minuti", and a count of 1 takes the singular form.
            Assert.Equal(("1 giorno, 0 ore", "5 minuti, 3 secondi"), it.FormatDisplay(new TimeSpan(1, 0, 5, 3)));
            Assert.Equal(("2 ore, 0 minuti", "1 secondo"), it.FormatDisplay(new TimeSpan(0, 2, 0, 1)));
            Assert.Equal(("0 minuti", "7 secondi"), it.FormatDisplay(TimeSpan.FromSeconds(7)));
        }

        [Fact]
        public void FormatTooltip_PadsEveryPartButTheDaysAndDropsZeroDays()
        {
            var en = Profile("en");

            // Hours, minutes and seconds are padded to two digits, while days stay unpadded (12d).
            // A zero day count is dropped entirely rather than shown as 0d.
            Assert.Equal("Uptime: 12d 03h 04m 05s", en.FormatTooltip(new TimeSpan(12, 3, 4, 5)));
            Assert.Equal("Uptime: 03h 04m 05s", en.FormatTooltip(new TimeSpan(0, 3, 4, 5)));
        }

        [Fact]
        public void FormatFull_WritesTheBootTimeInTheProfilesCulture()
        {
            var de = Profile("de");
            var boot = new DateTime(2026, 3, 5, 14, 7, 0);

            // The boot time comes out in German day.month.year and 24-hour form, using the
            // profile's culture rather than the machine's.
            Assert.Equal("Uptime: 2 Stunden, 3 Minuten, 4 Sekunden (letzter systemstart: 05.03.2026 14:07)",
                de.FormatFull(new TimeSpan(2, 3, 4), boot));
        }

        [Theory]
        [InlineData(1, "1 день")]
        [InlineData(3, "3 дня")]
        [InlineData(5, "5 дней")]
        [InlineData(11, "11 дней")]
        [InlineData(12, "12 дней")]
        [InlineData(21, "21 день")]
        [InlineData(111, "111 дней")]
        public void RussianDays_FollowTheLastDigitOutsideTheTeens(int days, string expected)
        {
            // The form follows the last digit: 1 and 21 take "день", 3 takes "дня", and 5 takes
            // "дней". Numbers ending in 11 or 12 (11, 12, 111) always take "дней".
            Assert.Equal(expected, Profile("ru").PluralDays(days));
        }

        [Theory]
        [InlineData(1, "1 godzina")]
        [InlineData(3, "3 godziny")]
        [InlineData(5, "5 godzin")]
        [InlineData(12, "12 godzin")]
        [InlineData(21, "21 godzin")]
        [InlineData(22, "22 godziny")]
        public void PolishHours_AreSingularOnlyForExactlyOne(int hours, string expected)
        {
            // 21 takes "godzin" while 22 takes "godziny", so the singular belongs to exactly 1 and
            // not to every number ending in 1.
            Assert.Equal(expected, Profile("pl").PluralHours(hours));
        }

        [Fact]
        public void LocalizationEngineCurrent_RaisesOnlyOnARealChange()
        {
            var original = LocalizationEngine.Current;
            // Picking a language different from whatever is current guarantees that the first
            // assignment is a real change.
            var other = Profile(original.Id == "en" ? "it" : "en");
            int raised = 0;
            Action handler = () => raised++;
            LocalizationEngine.OnLanguageChanged += handler;
            try
            {
                LocalizationEngine.Current = other;
                Assert.Equal(1, raised);
                Assert.Same(other, LocalizationEngine.Current);

                // Another instance with the same Id is the same language.
                LocalizationEngine.Current = other with { Name = "copy" };
                Assert.Equal(1, raised);
                Assert.Same(other, LocalizationEngine.Current);
            }
            finally
            {
                LocalizationEngine.OnLanguageChanged -= handler;
                LocalizationEngine.Current = original;
            }
        }

        [Fact]
        public void SetupLocalizationCurrent_RaisesOnlyOnARealChange()
        {
            var original = SetupLocalization.Current;
            var other = SetupLocalization.Supported.First(l => l.Id != original.Id);
            int raised = 0;
            Action handler = () => raised++;
            SetupLocalization.OnLanguageChanged += handler;
            try
            {
                SetupLocalization.Current = other;
                Assert.Equal(1, raised);

                // Assigning the very same instance a second time must leave the count at one.
                SetupLocalization.Current = other;
                Assert.Equal(1, raised);
                Assert.Same(other, SetupLocalization.Current);
            }
            finally
            {
                SetupLocalization.OnLanguageChanged -= handler;
                SetupLocalization.Current = original;
            }
        }
    }
}
