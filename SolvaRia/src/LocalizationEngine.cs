/*
 * Holds a fixed table of twelve language profiles and tracks which one is active, loading and
 * saving that choice under the current user's registry. The first use of the class runs static
 * initialization, which builds the profile table and then picks the active profile. A saved
 * registry value wins; otherwise the Windows UI language is used; otherwise the first table entry.
 * Assigning a different profile writes its Id back to the registry and then raises a parameterless
 * change event, so listeners can re-read Current. Two helper methods choose among three noun forms
 * for Russian and Polish counts, and the duration lambdas inside the table call them.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
namespace SolvaRia
{
    /// <summary>
    /// Multilingual localization engine containing 12 languages on a single code-page and dynamic grammatical plural rules.
    /// Features full Registry Persistence on startup, clean OnLanguageChanged subscribe surface, and fully localized PC Health Advisor alerts.
    /// </summary>
    public static class LocalizationEngine
    {
        /// <summary>
        /// Path relative to HKEY_CURRENT_USER, shared by load and save. If it is changed, choices
        /// saved under the old path are no longer found, and startup falls back to system-language
        /// detection.
        /// </summary>
        private const string RegistrySettingsPath = @"Software\Uptime";
        /// <summary>
        /// Name of the string value under that key that stores a profile Id such as "en" or "ru".
        /// </summary>
        private const string LanguageValueName = "Language";

        /// <summary>
        /// Carries no arguments, so handlers must read Current, which is already updated when the
        /// event fires. It is raised only from the setter below, and only when the Id actually
        /// changes.
        /// </summary>
        public static event Action OnLanguageChanged;

        public static LanguageProfile Current
        {
            // Reading is a plain field access with no registry work. The value is fixed once at
            // type initialization and afterwards changes only through the setter.
            get => _current;
            set
            {
                // Profiles are compared by Id, not by reference. Assigning a different object with
                // the same Id, or re-assigning the current one, does nothing: no registry write
                // and no event.
                if (_current.Id != value.Id)
                {
                    // The field is updated before the save and the event, so handlers invoked
                    // below see the new profile. Because SaveLanguagePreference swallows its own
                    // errors, a registry failure still lets the event fire and the in-memory
                    // switch stand.
                    _current = value;
                    SaveLanguagePreference(value.Id);
                    OnLanguageChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Called exactly once, from the _current field initializer. Every path returns an element
        /// of SupportedLanguages: a saved match, a system-language match, or index 0. That is why
        /// _current is never null once the class is initialized and the Id comparison in the setter
        /// can read _current.Id directly.
        /// </summary>
        private static LanguageProfile InitializeLanguage()
        {
            // 1. Priority 1: Saved user preference in Registry
            string saved = LoadLanguagePreference();
            // Null here covers a missing key, a missing value, a non-string value, or any read
            // error. An empty string is skipped the same way, so all of these go straight to
            // system detection.
            if (!string.IsNullOrEmpty(saved))
            {
                // The match ignores case, so a stored "EN" still selects the English entry. A
                // stored Id with no table entry, for example "nl", gives null and falls through to
                // detection instead of failing.
                var match = SupportedLanguages.FirstOrDefault(l => l.Id.Equals(saved, StringComparison.OrdinalIgnoreCase));
                if (match != null) return match;
            }

            // 2. Priority 2: Auto-Detect Windows system language
            string currentSys = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // Only the two-letter language code is compared, so region variants collapse onto one
            // entry. pt-BR selects the pt-PT profile, zh-TW selects the Simplified Chinese
            // profile, and en-GB selects English. A UI language with no entry at all, such as
            // "nl", reaches the fallback on the next line.
            return SupportedLanguages.FirstOrDefault(l => l.Id.Equals(currentSys, StringComparison.OrdinalIgnoreCase))
                   ?? SupportedLanguages[0]; // Default to Italian
        }

        /// <summary>
        /// Opens the key read-only (false), so loading never creates the key. A missing key makes
        /// key null, and the null-conditional then yields null. The as-cast turns a DWORD or other
        /// non-string value into null instead of throwing.
        /// </summary>
        private static string LoadLanguagePreference()
        {
            // Any exception while opening or reading is reported as null. InitializeLanguage
            // treats that exactly like having no saved preference.
            try
            {
                using var key = Registry.CurrentUser.OpenSubKey(RegistrySettingsPath, false);
                return key?.GetValue(LanguageValueName) as string;
            }
            catch { return null; }
        }

        /// <summary>
        /// Persists only the Id string, not the whole profile. On the next start,
        /// InitializeLanguage resolves it back to a table entry by Id.
        /// </summary>
        private static void SaveLanguagePreference(string langId)
        {
            try
            {
                // CreateSubKey opens the key writable if it exists and creates it otherwise, and
                // SetValue overwrites any earlier Id. Exceptions are dropped, so a failed write
                // leaves the new language active only for the running process.
                using var key = Registry.CurrentUser.CreateSubKey(RegistrySettingsPath);
                key?.SetValue(LanguageValueName, langId);
            }
            catch { }
        }

        // Smart grammatical pluralizers for slavic languages
        private static string SlavicPlural(int n, string form1, string form2, string form5)
        {
            // Taking the absolute value first makes a negative count pick the same form as its
            // positive. Only the last two digits decide the form, so 121 is handled exactly like
            // 21.
            n = Math.Abs(n) % 100;
            // Last digit of the reduced count, used by the two rules below the teen check; for 23
            // it is 3.
            int n1 = n % 10;
            // The teens 11 to 19 always take form5, even though their last digit is 1 to 4. For
            // example, 12 gives "часов" and 111 reduces to 11 and gives form5. This check must
            // stay before the next two.
            if (n > 10 && n < 20) return form5;
            // A last digit of 2 to 4 outside the teens gives form2. For example, 23 gives "часа",
            // and 104 reduces to 4 and gives form2.
            if (n1 > 1 && n1 < 5) return form2;
            // A last digit of 1 outside the teens gives form1. For example, 21 gives "день" and
            // 101 gives form1.
            if (n1 == 1) return form1;
            // Everything left takes form5: 0, 10, and last digits 5 to 9. For example, 25 gives
            // "минут" and 0 gives "секунд".
            return form5;
        }

        /// <summary>
        /// Unlike SlavicPlural, only a count of exactly 1 takes form1; 21 or 31 fall to form5, as
        /// in "21 minut". The Polish day lambda does not call this method and uses a two-way check
        /// on d == 1 instead.
        /// </summary>
        private static string PolishPlural(int n, string form1, string form2, string form5)
        {
            // Exact match only, so 101 or 21 do not reach form1 here.
            if (n == 1) return form1;
            // Last digit, checked against 2 to 4 below.
            int mod10 = n % 10;
            // Last two digits, used to exclude 12 to 14 from the form2 rule.
            int mod100 = n % 100;
            // A last digit of 2 to 4 gives form2, except when the last two digits are 12 to 14.
            // For example, 22 gives "godziny", 13 gives form5, and 114 has mod100 14 and gives
            // form5.
            if (mod10 >= 2 && mod10 <= 4 && (mod100 < 10 || mod100 >= 20)) return form2;
            // The remainder takes form5: 0, 5 to 21 except 1, and any count ending in 0, 1 or 5 to
            // 9. For example, 11 gives "minut" and 25 gives "sekund".
            return form5;
        }

        /// <summary>
        /// Table order matters: index 0 is the final fallback in InitializeLanguage, and entries
        /// are found by their first argument, the Id. Every entry passes the same number of
        /// arguments in the same positional order. A new string must therefore be added at the same
        /// position in all twelve entries, or later strings shift into the wrong slots. The four
        /// lambdas turn a day, hour, minute or second count into text, followed by short unit
        /// suffixes. The "{0}" in the refreshed message is a composite-format slot for a megabyte
        /// figure. French treats 0 and 1 as singular for hours, minutes and seconds. Japanese,
        /// Chinese, Korean and Turkish append one fixed unit.
        /// </summary>
        public static IReadOnlyList<LanguageProfile> SupportedLanguages { get; } = new List<LanguageProfile>
        {
            new LanguageProfile(
                "it", "IT", "Italiano", "Italian", "🇮🇹", new CultureInfo("it-IT"),
                "ULTIMO AVVIO DEL PC", "Avvia con Windows", "Copia", "Copiato!", "Mostra Uptime", "Copia tempo di attività", "Esci",
                "Uptime è già in esecuzione nell'area delle notifiche.",
                d => $"{d} {(d == 1 ? "giorno" : "giorni")}",
                h => $"{h} {(h == 1 ? "ora" : "ore")}",
                m => $"{m} {(m == 1 ? "minuto" : "minuti")}",
                s => $"{s} {(s == 1 ? "secondo" : "secondi")}",
                "g", "h", "m", "s",
                "Panoramica", "Record", "Azioni", "TEMPO DI AVVIO", "Attivo", "Inattivo", "RECORD DI STABILITÀ", "TRAGUARDI RAGGIUNTI", "ATTENZIONE: Queste azioni riavviano o spengono il PC.", "Riavvia nel BIOS / UEFI", "Riavvia ed entra automaticamente nel firmware UEFI.", "Riavvio Pulito Immediato", "Riavvio puro senza ibernazione per azzerare la cache dei driver.", "Timer Spegnimento", "Annulla Timer", "Conferma Riavvio BIOS", "Il PC verrà riavviato immediatamente nel BIOS / UEFI. Assicurati di aver salvato ogni lavoro.", "Riavvia nel BIOS", "Annulla", "Riavvia BIOS", "Riavvia Ora", "Il computer verrà riavviato immediatamente in modalità pulita. Salva tutti i tuoi file prima di procedere.",
                "CONSIGLIO SALUTE PC", "Tutto perfetto! Il tuo PC è scattante e in ottima salute.", "Stato buono. Se noti rallentamenti, un riavvio farà bene.", "Acceso da oltre 7 giorni. Un riavvio consigliato libererà memoria e cache.", "Rinfresca PC", "Rinfrescato! (+{0} MB)", "Buonanotte da Uptime 🌙", "Il computer è inattivo da oltre 30 minuti. Vuoi spegnerlo per risparmiare energia?", "Spegni PC", "Lascialo Acceso"
            ),
            new LanguageProfile(
                "en", "EN", "English", "English", "🇬🇧", new CultureInfo("en-US"),
                "LAST SYSTEM BOOT", "Start with Windows", "Copy", "Copied!", "Show Uptime", "Copy uptime", "Exit",
                "Uptime is already running in the system tray.",
                d => $"{d} {(d == 1 ? "day" : "days")}",
                h => $"{h} {(h == 1 ? "hour" : "hours")}",
                m => $"{m} {(m == 1 ? "minute" : "minutes")}",
                s => $"{s} {(s == 1 ? "second" : "seconds")}",
                "d", "h", "m", "s",
                "Overview", "Records", "Actions", "BOOT DURATION", "Active", "Idle", "STABILITY RECORD", "UNLOCKED MILESTONES", "WARNING: These actions reboot or shut down your PC.", "Reboot to BIOS / UEFI", "Reboots and enters UEFI firmware automatically.", "Clean Reboot", "Pure reboot bypassing hibernation to reset driver caches.", "Shutdown Timer", "Cancel Timer", "Confirm BIOS Reboot", "Your PC will restart immediately into BIOS / UEFI. Make sure to save all work.", "Reboot to BIOS", "Cancel", "Reboot BIOS", "Reboot Now", "Your computer will restart immediately in clean mode. Save all your files before proceeding.",
                "PC HEALTH ADVISOR", "All good! Your PC is running smoothly and in great shape.", "Good state. If you notice any lag, a quick reboot will help.", "On for over 7 days. A recommended reboot will clear memory and cache.", "Refresh PC", "Refreshed! (+{0} MB)", "Goodnight from Uptime 🌙", "Your PC has been idle for over 30 minutes. Turn it off to save energy?", "Shut Down", "Keep It On"
            ),
            new LanguageProfile(
                "es", "ES", "Español", "Spanish", "🇪🇸", new CultureInfo("es-ES"),
                "ÚLTIMO INICIO DEL SISTEMA", "Iniciar con Windows", "Copiar", "¡Copiado!", "Mostrar Uptime", "Copiar tiempo de actividad", "Salir",
                "Uptime ya se está ejecutando en la bandeja del sistema.",
                d => $"{d} {(d == 1 ? "día" : "días")}",
                h => $"{h} {(h == 1 ? "hora" : "horas")}",
                m => $"{m} {(m == 1 ? "minuto" : "minutos")}",
                s => $"{s} {(s == 1 ? "segundo" : "segundos")}",
                "d", "h", "m", "s",
                "Resumen", "Récords", "Acciones", "TIEMPO DE INICIO", "Activo", "Inactivo", "RÉCORD DE ESTABILIDAD", "LOGROS ALCANZADOS", "ATENCIÓN: Estas acciones reinician o apagan el equipo.", "Reiniciar en BIOS / UEFI", "Reinicia el equipo y entra directamente en la UEFI.", "Reinicio Limpio Inmediato", "Reinicio puro sin hibernación para limpiar cachés de controladores.", "Temporizador de Apagado", "Cancelar Temporizador", "Confirmar Reinicio en BIOS", "El equipo se reiniciará de inmediato en la BIOS / UEFI. Asegúrate de guardar tu trabajo.", "Reiniciar en BIOS", "Cancelar", "Reiniciar BIOS", "Reiniciar Ahora", "El equipo se reiniciará de inmediato en modo limpio. Guarda todos tus archivos antes de continuar.",
                "CONSEJO DE SALUD DEL PC", "¡Todo perfecto! Tu PC funciona con fluidez y excelente salud.", "Buen estado. Si notas lentitud, un reinicio te vendrá bien.", "Encendido por más de 7 días. Un reinicio liberará memoria y caché.", "Refrescar PC", "¡Refrescado! (+{0} MB)", "Buenas noches de Uptime 🌙", "El equipo lleva inactivo más de 30 minutos. ¿Deseas apagarlo para ahorrar energía?", "Apagar PC", "Mantener encendido"
            ),
            new LanguageProfile(
                "fr", "FR", "Français", "French", "🇫🇷", new CultureInfo("fr-FR"),
                "DERNIER DÉMARRAGE DU PC", "Démarrer avec Windows", "Copier", "Copié !", "Afficher Uptime", "Copier le temps d'activité", "Quitter",
                "Uptime est déjà en cours d'exécution dans la barre des tâches.",
                d => $"{d} {(d == 1 ? "jour" : "jours")}",
                h => $"{h} {(h <= 1 ? "heure" : "heures")}",
                m => $"{m} {(m <= 1 ? "minute" : "minutes")}",
                s => $"{s} {(s <= 1 ? "seconde" : "secondes")}",
                "j", "h", "m", "s",
                "Aperçu", "Records", "Actions", "TEMPS DE DÉMARRAGE", "Actif", "Inactif", "RECORD DE STABILITÉ", "ÉTAPES FRANCHIES", "ATTENTION : Ces actions redémarrent ou arrêtent votre PC.", "Redémarrer en BIOS / UEFI", "Redémarre l'ordinateur directement dans le firmware UEFI.", "Redémarrage Propre", "Redémarrage sans veille prolongée pour vider les caches de pilotes.", "Minuteur d'Arrêt", "Annuler le Minuteur", "Confirmer le Redémarrage en BIOS", "Votre PC va redémarrer immédiatement dans le BIOS / UEFI. Pensez à enregistrer vos données.", "Redémarrer en BIOS", "Annuler", "Redémarrer BIOS", "Redémarrer", "L'ordinateur va redémarrer immédiatement en mode propre. Enregistrez tous vos fichiers.",
                "SANTÉ DU PC", "Tout va bien ! Votre PC est rapide et en pleine forme.", "Bon état. Si vous ressentez des lenteurs, un redémarrage fera du bien.", "Allumé depuis plus de 7 jours. Un redémarrage videra le cache et la mémoire.", "Rafraîchir PC", "Rafraîchi ! (+{0} Mo)", "Bonne nuit d'Uptime 🌙", "Le PC est inactif depuis plus de 30 minutes. Voulez-vous l'éteindre pour économiser l'énergie ?", "Éteindre le PC", "Garder allumé"
            ),
            new LanguageProfile(
                "de", "DE", "Deutsch", "German", "🇩🇪", new CultureInfo("de-DE"),
                "LETZTER SYSTEMSTART", "Mit Windows starten", "Kopieren", "Kopiert!", "Uptime anzeigen", "Betriebszeit kopieren", "Beenden",
                "Uptime wird bereits in der Taskleiste ausgeführt.",
                d => $"{d} {(d == 1 ? "Tag" : "Tage")}",
                h => $"{h} {(h == 1 ? "Stunde" : "Stunden")}",
                m => $"{m} {(m == 1 ? "Minute" : "Minuten")}",
                s => $"{s} {(s == 1 ? "Sekunde" : "Sekunden")}",
                "T", "Std", "Min", "Sek",
                "Übersicht", "Rekorde", "Aktionen", "STARTZEIT", "Aktiv", "Inaktiv", "STABILITÄTSREKORD", "ERREICHTE MEILENSTEINE", "WARNUNG: Diese Aktionen starten den PC neu oder fahren ihn herunter.", "Neustart ins BIOS / UEFI", "Startet den Computer direkt in die UEFI-Firmware neu.", "Sauberer Neustart", "Reiner Neustart ohne Ruhezustand zum Leeren der Treiber-Caches.", "Ausschalt-Timer", "Timer Abbrechen", "BIOS-Neustart Bestätigen", "Der Computer wird sofort ins BIOS / UEFI neu gestartet. Bitte alle Daten speichern.", "Ins BIOS Starten", "Abbrechen", "BIOS Neustart", "Jetzt Neustarten", "Der Computer wird sofort im sauberen Modus neu gestartet. Bitte alle Dateien sichern.",
                "PC-GESUNDHEITSBERATER", "Alles bestens! Dein PC läuft schnell und einwandfrei.", "Guter Zustand. Bei Verzögerungen empfiehlt sich ein Neustart.", "Seit über 7 Tagen an. Ein Neustart leert Cache und Speicher.", "PC Auffrischen", "Aufgefrischt! (+{0} MB)", "Gute Nacht von Uptime 🌙", "Der PC ist seit über 30 Minuten inaktiv. Ausschalten, um Strom zu sparen?", "PC Ausschalten", "Eingeschaltet lassen"
            ),
            new LanguageProfile(
                "pt", "PT", "Português", "Portuguese", "🇵🇹", new CultureInfo("pt-PT"),
                "ÚLTIMA INICIALIZAÇÃO DO PC", "Iniciar com o Windows", "Copiar", "Copiado!", "Mostrar Uptime", "Copiar tempo de atividade", "Sair",
                "O Uptime já está em execução na bandeja do sistema.",
                d => $"{d} {(d == 1 ? "dia" : "dias")}",
                h => $"{h} {(h == 1 ? "hora" : "horas")}",
                m => $"{m} {(m == 1 ? "minuto" : "minutos")}",
                s => $"{s} {(s == 1 ? "segundo" : "segundos")}",
                "d", "h", "m", "s",
                "Visão Geral", "Recordes", "Ações", "TEMPO DE BOOT", "Ativo", "Inativo", "RECORDE DE ESTABILIDADE", "METAS ALCANÇADAS", "ATENÇÃO: Estas ações reiniciam ou desligam o seu computador.", "Reiniciar no BIOS / UEFI", "Reinicia o computador entrando automaticamente na UEFI.", "Reinicialização Limpa", "Reinício puro sem hibernação para limpar caches de drivers.", "Temporizador de Desligamento", "Cancelar Temporizador", "Confirmar Reinício no BIOS", "O computador será reiniciado imediatamente no BIOS / UEFI. Salve seu trabalho.", "Reiniciar no BIOS", "Cancelar", "Reiniciar BIOS", "Reiniciar Agora", "O computador será reiniciado imediatamente em modo limpo. Salve todos os arquivos antes de continuar.",
                "SAÚDE DO COMPUTADOR", "Tudo perfetto! Seu PC está rápido e em ótimo estado.", "Bom estado. Se notar lentidão, reiniciar ajudará.", "Ligado há mais de 7 dias. Reiniciar limpará memória e cache.", "Atualizar PC", "Atualizado! (+{0} MB)", "Boa noite do Uptime 🌙", "O computador está inativo há mais de 30 minutos. Deseja desligar para poupar energia?", "Desligar PC", "Deixar Ligado"
            ),
            new LanguageProfile(
                "ru", "RU", "Русский", "Russian", "🇷🇺", new CultureInfo("ru-RU"),
                "ПОСЛЕДНЯЯ ЗАГРУЗКА ПК", "Запуск вместе с Windows", "Копировать", "Скопировано!", "Показать Uptime", "Копировать время работы", "Выход",
                "Uptime уже запущен в системном трее.",
                d => $"{d} {SlavicPlural(d, "день", "дня", "дней")}",
                h => $"{h} {SlavicPlural(h, "час", "часа", "часов")}",
                m => $"{m} {SlavicPlural(m, "минута", "минуты", "минут")}",
                s => $"{s} {SlavicPlural(s, "секунда", "секунды", "секунд")}",
                "д", "ч", "м", "с",
                "Обзор", "Рекорды", "Действия", "ВРЕМЯ ЗАГРУЗКИ", "Активно", "Простой", "РЕКОРД СТАБИЛЬНОСТИ", "ДОСТИЖЕНИЯ", "ВНИМАНИЕ: Эти действия перезагружают или выключают ПК.", "Перезагрузка в BIOS / UEFI", "Перезагружает компьютер сразу в настройки UEFI.", "Чистая Перезагрузка", "Полная перезагрузка без гибернации для сброса кэша драйверов.", "Таймер Выключения", "Отмена Таймера", "Подтверждение перезагрузки в BIOS", "Компьютер будет немедленно перезагружен в BIOS / UEFI. Сохраните открытые файлы.", "Перезагрузить в BIOS", "Отмена", "В BIOS", "Перезагрузить", "Компьютер будет немедленно перезагружен. Обязательно сохраните все открытые файлы.",
                "СОВЕТНИК ПО ЗДОРОВЬЮ ПК", "Все отлично! Компьютер работает быстро и стабильно.", "Хорошее состояние. При замедлении работы рекомендуется перезагрузка.", "Работает более 7 дней. Перезагрузка освободит память и кэш.", "Освежить ПК", "Освежено! (+{0} МБ)", "Доброй ночи от Uptime 🌙", "ПК бездействует более 30 минут. Выключить для экономии энергии?", "Выключить ПК", "Оставить включенным"
            ),
            new LanguageProfile(
                "ja", "JA", "日本語", "Japanese", "🇯🇵", new CultureInfo("ja-JP"),
                "前回のPC起動日時", "Windows起動時に自動実行", "コピー", "コピー完了！", "Uptimeを表示", "稼働時間をコピー", "終了",
                "Uptimeは既にシステムトレイで実行されています。",
                d => $"{d}日",
                h => $"{h}時間",
                m => $"{m}分",
                s => $"{s}秒",
                "日", "時間", "分", "秒",
                "概要", "記録", "アクション", "起動時間", "アクティブ", "アイドル", "最長稼働記録", "達成マイルストーン", "警告: これらの操作はPCを再起動またはシャットダウンします。", "BIOS / UEFIで再起動", "PCを再起動してUEFI画面に直接入ります。", "クリーン再起動", "高速スタートアップを無視してドライバーキャッシュをリセットします。", "タイマーシャットダウン", "タイマー解除", "BIOS再起動の確認", "PCは直ちにBIOS/UEFIに再起動されます。保存していないデータがないか確認してください。", "BIOSで再起動", "キャンセル", "BIOS再起動", "今すぐ再起動", "PCは直ちにクリーン再起動されます。すべての未保存ファイルを保存してください。",
                "PC健康アドバイザー", "絶好調！PCは軽快で非常に良好な状態です。", "良好です。動作が重く感じたら再起動をおすすめします。", "7日以上連続稼働中。再起動するとメモリとキャッシュが解放されます。", "PCをリフレッシュ", "リフレッシュ完了！ (+{0} MB)", "おやすみ Uptime 🌙", "PCが30分以上アイドル状態です。節電のためにシャットダウンしますか？", "シャットダウン", "起動したままにする"
            ),
            new LanguageProfile(
                "zh", "ZH", "简体中文", "Chinese (Simplified)", "🇨🇳", new CultureInfo("zh-CN"),
                "上次系统启动时间", "随 Windows 开机启动", "复制", "已复制！", "显示 Uptime", "复制运行时间", "退出",
                "Uptime 已在系统托盘中运行。",
                d => $"{d}天",
                h => $"{h}小时",
                m => $"{m}分钟",
                s => $"{s}秒",
                "天", "小时", "分", "秒",
                "总览", "记录", "操作", "开机耗时", "使用中", "空闲", "最佳稳定运行记录", "达成的里程碑", "警告：以下操作将重启或关闭您的电脑。", "重启进入 BIOS / UEFI", "重启电脑并直接进入 UEFI 固件设置界面。", "完全清洁重启", "不保存快速启动内核状态，完全重置驱动缓存。", "定时关机", "取消定时", "确认重启进入 BIOS", "电脑将立即重启进入 BIOS/UEFI。请务必保存所有未保存的工作。", "进入 BIOS 重启", "取消", "重启 BIOS", "立即重启", "电脑将立即进行完全清洁重启。请在继续之前保存所有未保存的文件。",
                "电脑健康顾问", "一切良好！电脑运行流畅，状态极佳。", "状态良好。若感到卡顿，重启一次会更流畅。", "已连续运行超过7天。建议重启以彻底清理内存与缓存。", "刷新电脑", "刷新完成！ (+{0} MB)", "晚安 Uptime 🌙", "电脑已空闲超过30分钟。是否关机以节省电量？", "关闭电脑", "保持开机"
            ),
            new LanguageProfile(
                "ko", "KO", "한국어", "Korean", "🇰🇷", new CultureInfo("ko-KR"),
                "마지막 시스템 부팅 시간", "Windows 시작 시 자동 실행", "복사", "복사됨!", "Uptime 표시", "가동 시간 복사", "종료",
                "Uptime이 이미 시스템 트레이에서 실행 중입니다.",
                d => $"{d}일",
                h => $"{h}시간",
                m => $"{m}분",
                s => $"{s}초",
                "일", "시간", "분", "초",
                "개요", "기록", "작업", "부팅 소요 시간", "사용 중", "유휴", "최장 안정 가동 기록", "달성한 마일스톤", "경고: 이 작업은 PC를 다시 시작하거나 종료합니다.", "BIOS / UEFI로 재부팅", "PC를 즉시 다시 시작하여 UEFI 펌웨어 화면으로 진입합니다.", "완전 재부팅", "빠른 시작을 우회하여 드라이버 캐시를 완전히 초기화합니다.", "종료 예약 타이머", "예약 취소", "BIOS 재부팅 확인", "PC가 즉시 BIOS/UEFI로 다시 시작됩니다. 작업 내용을 반드시 저장하세요.", "BIOS로 재부팅", "취소", "BIOS 재부팅", "지금 재부팅", "PC가 즉시 클린 모드로 다시 시작됩니다. 모든 미저장 파일을 저장하세요.",
                "PC 상태 조언", "최상의 상태! PC가 빠르고 쾌적하게 작동 중입니다.", "양호한 상태입니다. 느려진다면 재부팅을 권장합니다.", "7일 이상 연속 실행 중입니다. 재부팅하면 메모리와 캐시가 정리됩니다.", "PC 새로고침", "새로고침 완료! (+{0} MB)", "Uptime 굿나잇 🌙", "PC가 30분 이상 유휴 상태입니다. 절전을 위해 시스템을 종료할까요?", "PC 종료", "계속 켜두기"
            ),
            new LanguageProfile(
                "pl", "PL", "Polski", "Polish", "🇵🇱", new CultureInfo("pl-PL"),
                "OSTATNIE URUCHOMIENIE", "Uruchamiaj z systemem Windows", "Kopiuj", "Skopiowano!", "Pokaż Uptime", "Kopiuj czas pracy", "Zakończ",
                "Uptime działa już w zasobniku systemowym.",
                d => $"{d} {(d == 1 ? "dzień" : "dni")}",
                h => $"{h} {PolishPlural(h, "godzina", "godziny", "godzin")}",
                m => $"{m} {PolishPlural(m, "minuta", "minuty", "minut")}",
                s => $"{s} {PolishPlural(s, "sekunda", "sekundy", "sekund")}",
                "d", "g", "m", "s",
                "Przegląd", "Rekordy", "Działania", "CZAS ROZRUCHU", "Aktywny", "Bezczynny", "REKORD STABILNOŚCI", "OSIĄGNIĘCIA", "UWAGA: Te działania zrestartują lub wyłączą komputer.", "Uruchom ponownie w BIOS / UEFI", "Restartuje komputer i automatycznie wchodzi do oprogramowania UEFI.", "Czysty Restart", "Czysty restart bez hibernacji czyszczący pamięć podręczną sterowników.", "Czasomierz Wyłączenia", "Anuluj Czasomierz", "Potwierdź restart do BIOS", "Komputer zostanie natychmiast zrestartowany do BIOS / UEFI. Zapisz swoją pracę.", "Restart do BIOS", "Anuluj", "Uruchom BIOS", "Uruchom Teraz", "Komputer zostanie natychmiast zrestartowany w trybie czystym. Zapisz wszystkie pliki.",
                "DORADCA STANU PC", "Wszystko super! Twój komputer działa szybko i stabilnie.", "Stan dobry. Jeśli zauważysz spowolnienie, restart pomoże.", "Włączony ponad 7 dni. Restart wyczyści pamięć i pamięć podręczną.", "Odśwież PC", "Odświeżono! (+{0} MB)", "Dobranoc od Uptime 🌙", "Komputer jest bezczynny od ponad 30 minut. Wyłączyć, aby zaoszczędzić energię?", "Wyłącz PC", "Zostaw włączony"
            ),
            new LanguageProfile(
                "tr", "TR", "Türkçe", "Turkish", "🇹🇷", new CultureInfo("tr-TR"),
                "SON SİSTEM BAŞLATMA", "Windows ile başlat", "Kopyala", "Kopyalandı!", "Uptime'ı Göster", "Çalışma süresini kopyala", "Çıkış",
                "Uptime zaten sistem tepsisinde çalışıyor.",
                d => $"{d} gün",
                h => $"{h} saat",
                m => $"{m} dakika",
                s => $"{s} saniye",
                "g", "sa", "dk", "sn",
                "Genel Bakış", "Kayıtlar", "Eylemler", "BAŞLATMA SÜRESİ", "Aktif", "Boşta", "STABİLİTE REKORU", "KİLİDİ AÇILAN HEDEFLER", "UYARI: Bu eylemler bilgisayarınızı yeniden başlatır veya kapatır.", "BIOS / UEFI'ye Yeniden Başlat", "Bilgisayarı yeniden başlatarak doğrudan UEFI arayüzüne girer.", "Temiz Yeniden Başlatma", "Sürücü önbelleğini sıfırlayan tam ve temiz yeniden başlatma.", "Kapatma Zamanlayıcısı", "Zamanlayıcıyı İptal Et", "BIOS'a Yeniden Başlatmayı Onayla", "Bilgisayar derhal BIOS / UEFI ortamına yeniden başlatılacak. Çalışmalarınızı kaydedin.", "BIOS'a Başlat", "İptal", "BIOS'a Başlat", "Şimdi Yeniden Başlat", "Bilgisayar derhal temiz modda yeniden başlatılacak. Lütfen tüm açık dosyalarınızı kaydedin.",
                "BİLGİSAYAR SAĞLIK DANIŞMANI", "Her şey yolunda! Bilgisayarınız hızlı ve mükemmel durumda.", "Durum iyi. Yavaşlama hissederseniz yeniden başlatma iyi gelecektir.", "7 günden uzun süredir açık. Yeniden başlatma bellek ve önbelleği temizler.", "Bilgisayarı Yenile", "Yenilendi! (+{0} MB)", "Uptime'dan İyi Geceler 🌙", "Bilgisayar 30 dakikadan uzun süredir boşta. Enerji tasarrufu için kapatılsın mı?", "Bilgisayarı Kapat", "Açık Bırak"
            ),
        };

        /// <summary>
        /// Static field initializers run in textual order. SupportedLanguages is declared above, so
        /// the list is already built when InitializeLanguage runs here. If this field were moved
        /// above the table, SupportedLanguages would still be null during the call, and
        /// initializing the class would throw.
        /// </summary>
        private static LanguageProfile _current = InitializeLanguage();
    }
}
