/*
 * Bundles one language's interface strings, culture and pluralizing functions, and turns an uptime
 * span into text in three forms. FormatDisplay splits the span into two rows of pluralized units,
 * chosen by whether days or hours are present. FormatFull reuses those rows and adds the boot time
 * in the profile's culture. FormatTooltip builds a compact zero-padded form from the unit symbols
 * and does not use the plural functions.
 */
using System;
using System.Globalization;

namespace SolvaRia
{
    /// <summary>
    /// Parameters without defaults must be given for each language; the rest fall back to the
    /// Italian texts and single-letter unit symbols shown here.
    /// </summary>
    public record LanguageProfile(
        string Id,
        string Code,
        string Name,
        string EnglishName,
        string Flag,
        CultureInfo Culture,
        string LastBootHeader,
        string StartupOption,
        string CopyButton,
        string CopiedFeedback,
        string ShowMenu,
        string CopyMenu,
        string ExitMenu,
        string AlreadyRunningNotice,
        Func<int, string> PluralDays,
        Func<int, string> PluralHours,
        Func<int, string> PluralMinutes,
        Func<int, string> PluralSeconds,
        string DaysSymbol = "d",
        string HoursSymbol = "h",
        string MinutesSymbol = "m",
        string SecondsSymbol = "s",
        string TabOverview = "Panoramica",
        string TabRecords = "Record",
        string TabActions = "Azioni",
        string BootDurationHeader = "TEMPO DI AVVIO",
        string ActiveLabel = "Attivo",
        string IdleLabel = "Inattivo",
        string PersonalBestHeader = "RECORD DI STABILITÀ",
        string MilestonesHeader = "TRAGUARDI RAGGIUNTI",
        string PowerWarning = "ATTENZIONE: Queste azioni riavviano o spengono il PC.",
        string RebootBiosTitle = "Riavvia nel BIOS / UEFI",
        string RebootBiosDesc = "Riavvia il computer ed entra direttamente nel firmware UEFI.",
        string CleanRebootTitle = "Riavvio Pulito Immediato",
        string CleanRebootDesc = "Riavvio puro senza ibernazione per azzerare la cache dei driver.",
        string TimerTitle = "Timer Spegnimento",
        string CancelTimer = "Annulla Timer",
        string ConfirmTitle = "Conferma Riavvio BIOS",
        string ConfirmMessage = "Il computer verrà riavviato immediatamente nel BIOS / UEFI. Assicurati di aver salvato il tuo lavoro.",
        string ConfirmProceed = "Riavvia nel BIOS",
        string ConfirmCancel = "Annulla",
        string BtnRebootBios = "Riavvia BIOS",
        string BtnCleanReboot = "Riavvia Ora",
        string CleanRebootConfirmMessage = "Il computer verrà riavviato immediatamente in modalità pulita. Salva tutti i tuoi file prima di procedere.",
        string HealthAdvisorHeader = "CONSIGLIO SALUTE PC",
        string HealthStatusGreen = "Tutto perfetto! Il tuo PC è scattante e in ottima salute.",
        string HealthStatusYellow = "Stato buono. Se noti rallentamenti, un riavvio farà bene.",
        string HealthStatusOrange = "Acceso da oltre 7 giorni. Un riavvio consigliato libererà memoria e cache.",
        string BtnRefreshPc = "Rinfresca PC",
        string RefreshPcSuccess = "Rinfrescato! (+{0} MB)",
        string NightPromptTitle = "Buonanotte da Uptime 🌙",
        string NightPromptMessage = "Il computer è inattivo da oltre 30 minuti. Vuoi spegnerlo per risparmiare energia?",
        string BtnNightShutdown = "Spegni PC",
        string BtnNightStayOn = "Lascialo Acceso"
    )
    {
        // With days present, the seconds move to the second row so that each row holds two units.
        public (string FirstRow, string SecondRow) FormatDisplay(TimeSpan uptime)
        {
            // TotalDays is truncated toward zero, so 1.9 days counts as 1. Hours, Minutes and
            // Seconds are the span's components (0–23, 0–59, 0–59), not totals.
            int days = (int)uptime.TotalDays;
            int hours = uptime.Hours;
            int minutes = uptime.Minutes;
            int seconds = uptime.Seconds;

            // Once days are shown, hours stay even when zero. For example, 2 days, 0 h, 5 m, 1 s
            // gives "PluralDays(2), PluralHours(0)" and "PluralMinutes(5), PluralSeconds(1)".
            if (days > 0)
            {
                return (
                    $"{PluralDays(days)}, {PluralHours(hours)}",
                    $"{PluralMinutes(minutes)}, {PluralSeconds(seconds)}"
                );
            }
            else if (hours > 0)
            {
                return (
                    $"{PluralHours(hours)}, {PluralMinutes(minutes)}",
                    $"{PluralSeconds(seconds)}"
                );
            }
            else
            {
                // Under one hour, minutes are shown even when zero, so 45 seconds still yields
                // PluralMinutes(0) on the first row.
                return (
                    $"{PluralMinutes(minutes)}",
                    $"{PluralSeconds(seconds)}"
                );
            }
        }

        // Days are printed unpadded and the other units with two digits. With the default symbols,
        // 3 h 5 m 9 s gives "Uptime: 03h 05m 09s", and 1 day 2 h gives "Uptime: 1d 02h 00m 00s".
        public string FormatTooltip(TimeSpan uptime)
        {
            int days = (int)uptime.TotalDays;
            if (days > 0)
            {
                return $"Uptime: {days}{DaysSymbol} {uptime.Hours:D2}{HoursSymbol} {uptime.Minutes:D2}{MinutesSymbol} {uptime.Seconds:D2}{SecondsSymbol}";
            }
            return $"Uptime: {uptime.Hours:D2}{HoursSymbol} {uptime.Minutes:D2}{MinutesSymbol} {uptime.Seconds:D2}{SecondsSymbol}";
        }

        public string FormatFull(TimeSpan uptime, DateTime bootTime)
        {
            var (row1, row2) = FormatDisplay(uptime);
            // "g" is the culture's short date pattern followed by its short time pattern.
            var formattedBootTime = bootTime.ToString("g", Culture);
            // The header is lower-cased with the culture's casing rules so it reads as a
            // mid-sentence label.
            return $"Uptime: {row1}, {row2} ({LastBootHeader.ToLower(Culture)}: {formattedBootTime})";
        }
    }
}
