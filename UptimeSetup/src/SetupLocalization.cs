/*
 * Holds the installer's translated text for twelve languages and tracks which one is in use. The
 * table of entries is built once, when the class is first touched. The starting language is then
 * chosen from the Windows display language, and if nothing matches it falls back to the first
 * entry, Italian. Screens read their strings from Current. Assigning Current raises a change event
 * so that subscribed screens can read their labels again. The text comes only from the table
 * below, so adding a language means adding one entry to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UptimeSetup
{
    /// <summary>
    /// Setup internal localization engine for all supported languages.
    /// </summary>
    public static class SetupLocalization
    {
        /// <summary>
        /// Raised with no arguments, on the thread that set Current, and only when the value really
        /// changes. Handlers must read Current themselves to get the new strings. Because the event
        /// is static, it keeps every subscriber reachable for the life of the process, so a window
        /// that subscribes should unsubscribe when it closes.
        /// </summary>
        public static event Action OnLanguageChanged;

        /// <summary>
        /// Each entry passes forty strings by position. They are: an id matched against culture
        /// names, an upper-case code, the language's own name and its English name, seven
        /// welcome-page texts, six button captions, seven options-page texts, seven progress-page
        /// texts, three finish-page texts and six uninstall texts. Because the arguments are
        /// positional, a string in the wrong slot still compiles and shows up on the wrong control.
        /// Keep every entry in the same order as the English one. List order matters too: index 0
        /// is the fallback, and detection takes the first entry that matches.
        /// </summary>
        public static readonly List<SetupLang> Supported = new List<SetupLang>
        {
            new SetupLang("it", "IT", "Italiano", "Italian",
                "Installazione di Uptime", "Benvenuto in Uptime", "Il monitor elegante di attività, stabilità e salute per Windows 11.",
                "Questa procedura guidata installerà Uptime sul tuo computer in modo pulito e performante.",
                "Monitoraggio Uptime ad altissima precisione (0.0% CPU, ~23MB RAM)",
                "Svuotamento sicuro della RAM (Refresh PC) con rilascio istantaneo memoria",
                "Mini-Widget Desktop fluttuante in vetro acrilico e avvisi intelligenti",
                "Avanti", "Indietro", "Installa", "Annulla", "Fine", "Sfoglia...",
                "Opzioni di Installazione", "Configura la cartella di destinazione e le preferenze iniziali.", "Cartella di destinazione:", "Crea collegamento sul Desktop", "Crea icona nel Menu Start", "Avvia automaticamente Uptime con Windows", "Abilita avvisi intelligenti (Promemoria pausa e Notturno)",
                "Installazione in corso...", "Estrazione componenti e configurazione del sistema in corso.", "Estrazione e copia dei componenti...", "Configurazione e registrazione font...", "Creazione collegamenti Desktop e Start...", "Registrazione in Installazione Applicazioni...", "Completamento installazione...",
                "Installazione Completata!", "Uptime è stato installato con successo sul tuo PC.", "Avvia Uptime subito",
                "Disinstallazione di Uptime", "Sei sicuro di voler rimuovere completamente Uptime dal PC?", "Eventuali processi di Uptime attivi verranno chiusi automaticamente.", "Disinstalla", "Rimozione di file, collegamenti e impostazioni...", "Uptime è stato rimosso con successo dal computer."),
                
            new SetupLang("en", "EN", "English", "English",
                "Uptime Setup", "Welcome to Uptime", "The sleek uptime, stability, and health monitor for Windows 11.",
                "This wizard will install Uptime cleanly on your PC with high performance.",
                "High-precision Uptime monitoring (0.0% CPU, ~23MB RAM)",
                "Safe RAM purge (Refresh PC) with instant memory release",
                "Floating acrylic glass desktop mini-widget and smart alerts",
                "Next", "Back", "Install", "Cancel", "Finish", "Browse...",
                "Installation Options", "Configure destination folder and initial preferences.", "Destination folder:", "Create a Desktop shortcut", "Create a Start Menu shortcut", "Launch Uptime automatically with Windows", "Enable smart alerts (Break reminder & Night mode)",
                "Installing Uptime...", "Extracting components and configuring the system.", "Extracting and copying components...", "Configuring and registering fonts...", "Creating Desktop and Start Menu shortcuts...", "Registering in Windows Installed Apps...", "Finalizing setup...",
                "Installation Complete!", "Uptime has been successfully installed on your PC.", "Launch Uptime now",
                "Uninstall Uptime", "Are you sure you want to completely uninstall Uptime from your PC?", "Any running Uptime processes will be terminated automatically.", "Uninstall", "Removing files, shortcuts, and settings...", "Uptime has been successfully removed from your computer."),
                
            new SetupLang("es", "ES", "Español", "Spanish",
                "Instalación de Uptime", "Bienvenido a Uptime", "El monitor elegante de tiempo de actividad y salud para Windows 11.",
                "Este asistente instalará Uptime en su equipo de forma limpia y rápida.",
                "Monitoreo de Uptime de alta precisión (0.0% CPU, ~23MB RAM)",
                "Vaciado seguro de RAM (Refresh PC) con liberación instantánea de memoria",
                "Mini-widget de escritorio flotante de cristal acrílico y alertas inteligentes",
                "Siguiente", "Atrás", "Instalar", "Cancelar", "Finalizar", "Examinar...",
                "Opciones de Instalación", "Configure la carpeta de destino y sus preferencias iniciales.", "Carpeta de destino:", "Crear acceso directo en el Escritorio", "Crear icono en el Menú Inicio", "Iniciar Uptime automáticamente con Windows", "Habilitar alertas inteligentes (Pausas y Modo nocturno)",
                "Instalando Uptime...", "Extrayendo componentes y configurando el sistema.", "Extrayendo y copiando archivos...", "Configurando y registrando fuentes...", "Creando accesos directos...", "Registrando en Aplicaciones instaladas...", "Completando instalación...",
                "¡Instalación Completada!", "Uptime se ha instalado correctamente en su PC.", "Iniciar Uptime ahora",
                "Desinstalar Uptime", "¿Está seguro de que desea desinstalar Uptime de su PC?", "Los procesos de Uptime en ejecución se cerrarán automáticamente.", "Desinstalar", "Eliminando archivos, accesos directos y ajustes...", "Uptime se ha eliminado correctamente del equipo."),
                
            new SetupLang("fr", "FR", "Français", "French",
                "Installation de Uptime", "Bienvenue dans Uptime", "Le moniteur d'activité, de stabilité et de santé pour Windows 11.",
                "Cet assistant va installer Uptime proprement et rapidement sur votre PC.",
                "Surveillance de l'Uptime haute précision (0.0% CPU, ~23Mo RAM)",
                "Purge sécurisée de la RAM (Refresh PC) avec libération instantanée",
                "Mini-widget de bureau flottant en verre acrylique et alertes intelligentes",
                "Suivant", "Précédent", "Installer", "Annuler", "Terminer", "Parcourir...",
                "Options d'installation", "Configurez le dossier de destination et vos préférences.", "Dossier de destination :", "Créer un raccourci sur le Bureau", "Créer une icône dans le Menu Démarrer", "Lancer Uptime automatiquement au démarrage de Windows", "Activer les alertes intelligentes (Rappels de pause et Mode nuit)",
                "Installation de Uptime...", "Extraction des composants et configuration du système.", "Extraction et copie des fichiers...", "Configuration et enregistrement des polices...", "Création des raccourcis...", "Enregistrement dans les Applications installées...", "Finalisation de l'installation...",
                "Installation terminée !", "Uptime a été installé avec succès sur votre ordinateur.", "Démarrer Uptime maintenant",
                "Désinstaller Uptime", "Voulez-vous vraiment désinstaller complètement Uptime de votre PC ?", "Toute instance active de Uptime sera fermée automatiquement.", "Désinstaller", "Suppression des fichiers, raccourcis et paramètres...", "Uptime a été retiré avec succès de votre ordinateur."),
                
            new SetupLang("de", "DE", "Deutsch", "German",
                "Uptime Setup", "Willkommen bei Uptime", "Der elegante Monitor für Betriebszeit und Systemgesundheit für Windows 11.",
                "Dieser Assistent installiert Uptime sauber und performant auf Ihrem PC.",
                "Hochpräzise Uptime-Überwachung (0,0 % CPU, ~23 MB RAM)",
                "Sichere RAM-Bereinigung (Refresh PC) mit sofortiger Speicherfreigabe",
                "Schwebendes Acrylglas-Desktop-Mini-Widget und intelligente Warnungen",
                "Weiter", "Zurück", "Installieren", "Abbrechen", "Fertigstellen", "Durchsuchen...",
                "Installationsoptionen", "Zielordner und anfängliche Einstellungen anpassen.", "Zielordner:", "Desktop-Verknüpfung erstellen", "Startmenü-Eintrag erstellen", "Uptime automatisch mit Windows starten", "Intelligente Benachrichtigungen aktivieren",
                "Uptime wird installiert...", "Komponenten werden extrahiert und das System konfiguriert.", "Dateien werden extrahiert...", "Schriften werden registriert...", "Verknüpfungen werden erstellt...", "Registrierung in Windows-Apps...", "Installation wird abgeschlossen...",
                "Installation abgeschlossen!", "Uptime wurde erfolgreich auf Ihrem PC installiert.", "Uptime jetzt starten",
                "Uptime deinstallieren", "Möchten Sie Uptime wirklich vollständig von Ihrem PC entfernen?", "Laufende Uptime-Prozesse werden automatisch beendet.", "Deinstallieren", "Dateien, Verknüpfungen und Einstellungen werden entfernt...", "Uptime wurde erfolgreich entfernt."),
                
            new SetupLang("pt", "PT", "Português", "Portuguese",
                "Instalação do Uptime", "Bem-vindo ao Uptime", "O monitor elegante de atividade e saúde para Windows 11.",
                "Este assistente instalará o Uptime de forma limpa e rápida no seu PC.",
                "Monitoramento de Uptime de alta precisão (0.0% CPU, ~23MB RAM)",
                "Limpeza segura de RAM (Refresh PC) com liberação instantânea de memória",
                "Mini-widget de desktop flutuante em vidro acrílico e alertas inteligentes",
                "Avançar", "Voltar", "Instalar", "Cancelar", "Concluir", "Procurar...",
                "Opções de Instalação", "Configure a pasta de destino e as preferências iniciais.", "Pasta de destino:", "Criar atalho na Área de Trabalho", "Criar ícone no Menu Iniciar", "Iniciar Uptime automaticamente com o Windows", "Habilitar alertas inteligentes",
                "Instalando o Uptime...", "Extraindo componentes e configurando o sistema.", "Extraindo e copiando arquivos...", "Configurando e registrando fontes...", "Criando atalhos...", "Registrando em Aplicativos Instalados...", "Finalizando instalação...",
                "Instalação Concluída!", "O Uptime foi instalado com sucesso no seu computador.", "Iniciar o Uptime agora",
                "Desinstalar o Uptime", "Tem certeza de que deseja desinstalar o Uptime do seu PC?", "Processos em execução do Uptime serão encerrados automaticamente.", "Desinstalar", "Removendo arquivos, atalhos e configurações...", "O Uptime foi removido com sucesso."),
                
            new SetupLang("ru", "RU", "Русский", "Russian",
                "Установка Uptime", "Добро пожаловать в Uptime", "Элегантный монитор времени работы и здоровья ПК для Windows 11.",
                "Мастер установки выполнит быструю и чистую установку Uptime.",
                "Высокоточный мониторинг аптайма (0.0% ЦП, ~23 МБ ОЗУ)",
                "Безопасная очистка RAM (Refresh PC) с мгновенным освобождением памяти",
                "Плавающий мини-виджет рабочего стола из акрилового стекла и умные оповещения",
                "Далее", "Назад", "Установить", "Отмена", "Готово", "Обзор...",
                "Параметры установки", "Выберите папку назначения и начальные настройки.", "Папка назначения:", "Создать ярлык на Рабочем столе", "Создать ярлык в меню Пуск", "Запускать Uptime при входе в Windows", "Включить умные уведомления (отдых и ночь)",
                "Установка Uptime...", "Распаковка компонентов и настройка системы.", "Копирование компонентов...", "Регистрация шрифтов...", "Создание ярлыков...", "Регистрация в приложениях Windows...", "Завершение установки...",
                "Установка завершена!", "Uptime успешно установлен на ваш компьютер.", "Запустить Uptime сейчас",
                "Удаление Uptime", "Вы действительно хотите удалить Uptime с вашего ПК?", "Все запущенные процессы Uptime будут закрыты автоматически.", "Удалить", "Удаление файлов, ярлыков и настроек...", "Uptime успешно удален с компьютера."),
                
            new SetupLang("ja", "JA", "日本語", "Japanese",
                "Uptime のセットアップ", "Uptime へようこそ", "Windows 11 向けのエレガントな稼働時間とシステム診断モニター。",
                "このウィザードにより、PC に Uptime を安全かつ高速にインストールします。",
                "超高精度の稼働時間監視 (CPU 0.0%、メモリ約23MB)",
                "安全な RAM 整理 (Refresh PC) と瞬時のメモリ解放",
                "アクリルガラス調のフローティングデスクトップウィジェットとスマート通知",
                "次へ", "戻る", "インストール", "キャンセル", "完了", "参照...",
                "インストールオプション", "インストール先フォルダーと初期設定を選択してください。", "インストール先フォルダー:", "デスクトップにショートカットを作成する", "スタートメニューにアイコンを作成する", "Windows 起動時に自動で開始する", "スマート通知（休憩と夜間モード）を有効にする",
                "Uptime をインストール中...", "ファイルを展開しシステムを構成しています。", "ファイルをコピー中...", "フォントを登録中...", "ショートカットを作成中...", "Windows に登録中...", "インストールを完了中...",
                "インストールが完了しました！", "Uptime が正常にインストールされました。", "今すぐ Uptime を起動する",
                "Uptime のアンインストール", "Uptime をコンピューターから完全にアンインストールしますか？", "実行中の Uptime プロセスは自動的に終了します。", "アンインストール", "ファイルや設定を削除中...", "Uptime は正常にアンインストールされました。"),
                
            new SetupLang("zh", "ZH", "简体中文", "Chinese (Simplified)",
                "Uptime 安装程序", "欢迎使用 Uptime", "专为 Windows 11 打造的优雅开机时长与健康诊断工具。",
                "此向导将以清洁、高效的方式在您的电脑上安装 Uptime。",
                "超高精度运行时间监控 (0.0% CPU，约23MB 内存)",
                "安全清理 RAM (刷新电脑)，瞬间释放多余内存",
                "悬浮亚克力玻璃桌面小组件与智能提醒",
                "下一步", "上一步", "安装", "取消", "完成", "浏览...",
                "安装选项", "配置安装目标目录及初始偏好设置。", "目标目录：", "创建桌面快捷方式", "创建开始菜单图标", "随 Windows 开机自动启动", "启用智能提醒（休息与夜间模式）",
                "正在安装 Uptime...", "正在解压组件并完成系统配置。", "正在复制程序文件...", "正在注册系统字体...", "正在创建快捷方式...", "正在注册到 Windows 已安装应用...", "正在完成安装...",
                "安装完成！", "Uptime 已成功安装到您的电脑。", "立即启动 Uptime",
                "卸载 Uptime", "您确定要彻底卸载 Uptime 吗？", "正在运行的 Uptime 进程将被自动关闭。", "卸载", "正在删除文件、快捷方式与配置...", "Uptime 已成功卸载。"),
                
            new SetupLang("ko", "KO", "한국어", "Korean",
                "Uptime 설치", "Uptime 시작을 환영합니다", "Windows 11을 위한 세련된 시스템 가동 시간 및 안정성 모니터.",
                "이 마법사는 컴퓨터에 Uptime을 깔끔하고 빠르게 설치합니다.",
                "초정밀 업타임 실시간 모니터링 (0.0% CPU, ~23MB RAM)",
                "안전한 RAM 정리 (Refresh PC) 및 즉각적인 메모리 확보",
                "플로팅 아크릴 글래스 데스크톱 미니 위젯 및 스마트 알림",
                "다음", "이전", "설치", "취소", "완료", "찾아보기...",
                "설치 옵션", "대상 폴더와 초기 기본 설정을 구성합니다.", "대상 폴더:", "바탕화면에 바로가기 만들기", "시작 메뉴에 아이콘 만들기", "Windows 시작 시 Uptime 자동 실행", "스마트 알림 사용 (휴식 알림 및 야간 모드)",
                "Uptime 설치 중...", "구성 요소를 추출하고 시스템을 구성하고 있습니다.", "파일 복사 중...", "시스템 글꼴 등록 중...", "바로가기 생성 중...", "Windows 앱 등록 중...", "설치 마무리 중...",
                "설치가 완료되었습니다!", "Uptime이 PC에 성공적으로 설치되었습니다.", "지금 Uptime 시작하기",
                "Uptime 제거", "PC에서 Uptime을 완전히 제거하시겠습니까?", "실행 중인 Uptime 프로세스는 자동으로 종료됩니다.", "제거", "파일, 바로가기 및 설정 제거 중...", "Uptime이 성공적으로 제거되었습니다."),
                
            new SetupLang("pl", "PL", "Polski", "Polish",
                "Instalator Uptime", "Witamy w Uptime", "Elegancki monitor czasu pracy i kondycji dla Windows 11.",
                "Ten kreator zainstaluje Uptime w sposób czysty i wydajny na Twoim komputerze.",
                "Precyzyjne monitorowanie Uptime (0.0% CPU, ~23MB RAM)",
                "Bezpieczne czyszczenie RAM (Refresh PC) z natychmiastowym zwolnieniem pamięci",
                "Pływający mini-widżet pulpitu ze szkła akrylowego i inteligentne alerty",
                "Dalej", "Wstecz", "Zainstaluj", "Anuluj", "Zakończ", "Przeglądaj...",
                "Opcje instalacji", "Wybierz folder docelowy i preferencje początkowe.", "Folder docelowy:", "Utwórz skrót na Pulpicie", "Utwórz ikonę w Menu Start", "Uruchamiaj Uptime automatycznie z Windows", "Włącz inteligentne powiadomienia",
                "Instalowanie Uptime...", "Wypakowywanie składników i konfigurowanie systemu.", "Kopiowanie plików...", "Rejestrowanie czcionek...", "Tworzenie skrótów...", "Rejestracja w aplikacjach Windows...", "Finalizowanie instalacji...",
                "Instalacja zakończona!", "Uptime został pomyślnie zainstalowany na Twoim PC.", "Uruchom Uptime teraz",
                "Odinstaluj Uptime", "Czy na pewno chcesz całkowicie odinstalować Uptime?", "Uruchomione procesy Uptime zostaną automatycznie zamknięte.", "Odinstaluj", "Usuwanie plików, skrótów i ustawień...", "Uptime został pomyślnie usunięty z komputera."),
                
            new SetupLang("tr", "TR", "Türkçe", "Turkish",
                "Uptime Kurulumu", "Uptime'a Hoş Geldiniz", "Windows 11 için şık sistem çalışma süresi ve sağlık monitörü.",
                "Bu sihirbaz Uptime uygulamasını bilgisayarınıza temiz ve hızlı bir şekilde kuracaktır.",
                "Yüksek hassasiyetli Uptime izleme (%0.0 CPU, ~23MB RAM)",
                "Anında bellek boşaltma ile güvenli RAM temizleme (Refresh PC)",
                "Yüzen akrilik cam masaüstü mini widget'ı ve akıllı uyarılar",
                "İleri", "Geri", "Kur", "İptal", "Bitir", "Gözat...",
                "Kurulum Seçenekleri", "Hedef klasörü ve başlangıç tercihlerinizi ayarlayın.", "Hedef klasör:", "Masaüstü kısayolu oluştur", "Başlat Menüsü simgesi oluştur", "Uptime'ı Windows ile birlikte otomatik başlat", "Akıllı bildirimleri etkinleştir",
                "Uptime Kuruluyor...", "Bileşenler çıkartılıyor ve sistem yapılandırılıyor.", "Dosyalar kopyalanıyor...", "Yazı tipleri kaydediliyor...", "Kısayollar oluşturuluyor...", "Windows Uygulamalarına kaydediliyor...", "Kurulum tamamlanıyor...",
                "Kurulum Tamamlandı!", "Uptime bilgisayarınıza başarıyla kuruldu.", "Uptime'ı şimdi başlat",
                "Uptime'ı Kaldır", "Uptime uygulamasını bilgisayarınızdan tamamen kaldırmak istiyor musunuz?", "Çalışan Uptime süreçleri otomatik olarak sonlandırılacaktır.", "Kaldır", "Dosyalar, kısayollar ve ayarlar kaldırılıyor...", "Uptime başarıyla kaldırıldı.")
        };

        /// <summary>
        /// Static initializers run in text order, so Supported is already filled when
        /// DetectInitialLanguage runs. If this field were moved above Supported, the detection
        /// would see a null list and fail inside the try. The fallback Supported[0] would then
        /// throw outside the try, and the type initializer would fail, so every later use of the
        /// class would fail too. The field is written directly here, so the first choice raises no
        /// OnLanguageChanged.
        /// </summary>
        private static SetupLang _current = DetectInitialLanguage();

        /// <summary>
        /// The language that every screen reads its text from. Nothing checks for null, and readers
        /// such as the uninstall window use it directly, so only entries taken from Supported
        /// should be assigned.
        /// </summary>
        public static SetupLang Current
        {
            get => _current;
            // Code outside this class can change the language only through this setter, which is
            // also the only place where OnLanguageChanged is raised.
            set
            {
                // Assigning the entry that is already current does nothing. Handlers are not
                // re-run needlessly, and a handler that assigns the same language again does not
                // trigger itself.
                if (_current != value)
                {
                    // The field is updated before the event fires, so handlers that read Current
                    // see the new language.
                    _current = value;
                    // The null-conditional call skips the raise when nobody has subscribed. An
                    // exception thrown by a handler reaches the code that set Current, after the
                    // field has already changed.
                    OnLanguageChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Picks the starting language from the user's Windows display language. It returns the
        /// first entry of Supported when nothing matches or when the lookup throws.
        /// </summary>
        private static SetupLang DetectInitialLanguage()
        {
            // Any exception raised while reading the culture or searching the list is swallowed by
            // the empty catch below. A failure here therefore selects the fallback instead of
            // breaking type initialization.
            try
            {
                // CurrentUICulture is the display language, not the regional format. A German
                // interface with US date formats still picks German.
                var culture = CultureInfo.CurrentUICulture;
                // An entry matches when the culture name starts with its id, or when the culture's
                // two-letter language equals it, both ignoring case. List.Find returns the first
                // such entry in list order. Example: pt-BR begins with pt, so the Portuguese entry
                // is chosen. zh-TW begins with zh and gets the Simplified Chinese text, since
                // there is no other Chinese entry. The prefix test also accepts any culture name
                // that merely begins with the two letters of an id.
                var match = Supported.Find(l => culture.Name.StartsWith(l.Id, StringComparison.OrdinalIgnoreCase) || culture.TwoLetterISOLanguageName.Equals(l.Id, StringComparison.OrdinalIgnoreCase));
                // Find returns null when no entry matches, and that falls through to the default
                // below.
                if (match != null) return match;
            }
            catch { }
            // Italian is the default because it is first in the list. The invariant culture, whose
            // name is empty and whose two-letter name is iv, also ends up here. Reordering
            // Supported changes this fallback.
            return Supported[0];
        }
    }
}
