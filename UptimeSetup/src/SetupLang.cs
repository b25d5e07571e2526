/*
 * Holds one language's installer text as an immutable value, carrying identity fields plus the
 * strings for the welcome, options, installing, completed and uninstall screens and their buttons.
 */
namespace UptimeSetup;


/// <summary>
/// Every parameter is a string given by position, so two arguments swapped by mistake still
/// compile. Record equality compares all fields.
/// </summary>
public record SetupLang(
    string Id,
    string Code,
    string Name,
    string EnglishName,
    string WindowTitle,
    string WelcomeHeroTitle,
    string WelcomeSubtitle,
    string WelcomeDesc,
    string Feature1,
    string Feature2,
    string Feature3,
    string BtnNext,
    string BtnBack,
    string BtnInstall,
    string BtnCancel,
    string BtnFinish,
    string BtnBrowse,
    string OptionsTitle,
    string OptionsSubtitle,
    string InstallPathLabel,
    string OptDesktopShortcut,
    string OptStartMenu,
    string OptStartup,
    string OptSmartAlerts,
    string InstallingTitle,
    string InstallingSubtitle,
    string StatusExtracting,
    string StatusFonts,
    string StatusShortcuts,
    string StatusRegistering,
    string StatusFinalizing,
    string CompletedTitle,
    string CompletedSubtitle,
    string OptLaunchNow,
    string UninstallTitle,
    string UninstallConfirm,
    string UninstallRunningNotice,
    string BtnUninstall,
    string UninstallProgress,
    string UninstallCompleted
)
{
}
