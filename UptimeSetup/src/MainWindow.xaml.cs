/*
 * Runs a four-step install wizard: welcome (1), options (2), installing (3) and completed (4),
 * with _currentStep deciding which page and which footer buttons are shown. SetStep changes pages,
 * and RefreshLocalizedLabels re-applies every text from SetupLocalization.Current whenever the
 * language changes. Install gathers the path and checkbox options, moves to step 3 and awaits
 * SetupEngine.InstallAsync, which reports status text into the page. It then goes to step 4 on
 * success, or back to step 2 on failure. A language overlay is rebuilt from
 * SetupLocalization.Supported each time it opens.
 */
using System.Windows;
using Wpf.Ui.Controls;

namespace UptimeSetup
{
    public partial class MainWindow : FluentWindow
    {
        /// <summary>
        /// The constructor never calls SetStep, so the starting page and button state come from the
        /// markup. The value 1 makes RefreshLocalizedLabels give BtnNext the Next label.
        /// </summary>
        private int _currentStep = 1;

        public MainWindow()
        {
            InitializeComponent();

            // Inizializza l'interfaccia con la lingua corrente
            SetupLocalization.OnLanguageChanged += RefreshLocalizedLabels;
            // Called once directly so the labels are filled in the current language before any
            // change event fires.
            RefreshLocalizedLabels();

            // Popola la lista delle lingue nel selettore
            PopulateLanguageList();
        }

        /// <summary>
        /// Re-reads every label from the current language, so it can run again at any time. BtnNext
        /// depends on the step: switching language on step 2 relabels it with the new language's
        /// BtnInstall. Step 3 is skipped because the button is hidden during install.
        /// </summary>
        private void RefreshLocalizedLabels()
        {
            var lang = SetupLocalization.Current;

            Title = lang.WindowTitle;
            TxtCurrentCode.Text = lang.Code;
            TxtCurrentLangName.Text = lang.Name;

            TxtWelcomeHeroTitle.Text = lang.WelcomeHeroTitle;
            TxtWelcomeSubtitle.Text = lang.WelcomeSubtitle;
            TxtWelcomeDesc.Text = lang.WelcomeDesc;
            TxtFeature1.Text = lang.Feature1;
            TxtFeature2.Text = lang.Feature2;
            TxtFeature3.Text = lang.Feature3;

            TxtOptionsTitle.Text = lang.OptionsTitle;
            TxtOptionsSubtitle.Text = lang.OptionsSubtitle;
            TxtInstallPathLabel.Text = lang.InstallPathLabel;
            BtnBrowse.Content = lang.BtnBrowse;
            ChkDesktop.Content = lang.OptDesktopShortcut;
            ChkStartMenu.Content = lang.OptStartMenu;
            ChkStartup.Content = lang.OptStartup;
            ChkSmartAlerts.Content = lang.OptSmartAlerts;

            TxtInstallingTitle.Text = lang.InstallingTitle;
            TxtInstallingSubtitle.Text = lang.InstallingSubtitle;

            TxtCompletedTitle.Text = lang.CompletedTitle;
            TxtCompletedSubtitle.Text = lang.CompletedSubtitle;
            ChkLaunchNow.Content = lang.OptLaunchNow;

            BtnBack.Content = lang.BtnBack;
            BtnCancel.Content = lang.BtnCancel;

            // Aggiorna testo bottoni in base allo step corrente
            if (_currentStep == 1)
            {
                BtnNext.Content = lang.BtnNext;
            }
            else if (_currentStep == 2)
            {
                BtnNext.Content = lang.BtnInstall;
            }
            else if (_currentStep == 4)
            {
                BtnNext.Content = lang.BtnFinish;
            }
        }

        private void TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException when the left button is no longer down
                // by the time it runs, so the exception is swallowed and the drag is simply
                // ignored.
                DragMove();
            }
            catch { }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes without confirmation, like the Cancel button.
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Back only works from the options page. Steps 3 and 4 hide the button, and step 1 has
            // nowhere to go back to.
            if (_currentStep == 2)
            {
                SetStep(1);
            }
        }

        /// <summary>
        /// async void event handler: any exception from the install must be caught inside, as the
        /// try block below does, or it would reach the dispatcher unhandled.
        /// </summary>
        private async void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (_currentStep == 1)
            {
                SetStep(2);
            }
            else if (_currentStep == 2)
            {
                string path = TxtInstallPath.Text.Trim();
                // An empty or blank box falls back to the default folder. Example: "   " trims to
                // "" and becomes C:\Program Files\Uptime. Step 4 repeats this fallback and must
                // stay in step with it.
                if (string.IsNullOrWhiteSpace(path))
                {
                    path = @"C:\Program Files\Uptime";
                }

                // IsChecked is a nullable bool, so an indeterminate checkbox counts as unchecked.
                bool createDesktop = ChkDesktop.IsChecked ?? false;
                bool createStartMenu = ChkStartMenu.IsChecked ?? false;
                bool enableStartup = ChkStartup.IsChecked ?? false;
                bool enableSmartAlerts = ChkSmartAlerts.IsChecked ?? false;

                // Switching to step 3 before the await hides every footer button, so Next cannot
                // start a second install while the first is running.
                SetStep(3);

                // Progress created here on the UI thread posts each report back to this thread, so
                // the status text can be set even if the engine reports from a worker thread.
                var progress = new Progress<string>(status =>
                {
                    TxtInstallStatus.Text = status;
                });

                try
                {
                    await SetupEngine.InstallAsync(path, createDesktop, createStartMenu, enableStartup, enableSmartAlerts, progress);
                    SetStep(4);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(
                        $"Errore durante l'installazione: {ex.Message}",
                        "Errore Setup",
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Error);
                    // Returning to step 2 keeps the path and checkboxes the user chose, so they
                    // can correct them and retry.
                    SetStep(2);
                }
            }
            else if (_currentStep == 4)
            {
                // Completato -> Avvia Uptime se spuntato e chiudi
                if (ChkLaunchNow.IsChecked ?? false)
                {
                    // The path is read again from the text box rather than kept from the install.
                    // The box sits on the hidden options page, so it still holds the installed
                    // folder.
                    string installDir = TxtInstallPath.Text.Trim();
                    if (string.IsNullOrWhiteSpace(installDir))
                    {
                        installDir = @"C:\Program Files\Uptime";
                    }
                    string exePath = System.IO.Path.Combine(installDir, "Uptime.exe");
                    // If the executable is missing, the launch is skipped silently and the window
                    // still closes.
                    if (System.IO.File.Exists(exePath))
                    {
                        try
                        {
                            // UseShellExecute starts the program through the shell. Any failure to
                            // start it is ignored so Finish always closes the wizard.
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                            {
                                FileName = exePath,
                                UseShellExecute = true
                            });
                        }
                        catch { }
                    }
                }
                Close();
            }
        }

        /// <summary>
        /// Shows exactly one page for steps 1 to 4 and sets the footer buttons for that step. Any
        /// other value collapses every page and leaves the buttons as they were.
        /// </summary>
        private void SetStep(int step)
        {
            _currentStep = step;

            // Visibilità pagine
            StepWelcome.Visibility = step == 1 ? Visibility.Visible : Visibility.Collapsed;
            StepOptions.Visibility = step == 2 ? Visibility.Visible : Visibility.Collapsed;
            StepInstalling.Visibility = step == 3 ? Visibility.Visible : Visibility.Collapsed;
            StepCompleted.Visibility = step == 4 ? Visibility.Visible : Visibility.Collapsed;

            var lang = SetupLocalization.Current;

            // Visibilità/abilitazione bottoni
            if (step == 1)
            {
                BtnBack.Visibility = Visibility.Collapsed;
                BtnCancel.Visibility = Visibility.Visible;
                BtnNext.Visibility = Visibility.Visible;
                BtnNext.Content = lang.BtnNext;
                BtnNext.IsEnabled = true;
            }
            else if (step == 2)
            {
                BtnBack.Visibility = Visibility.Visible;
                BtnCancel.Visibility = Visibility.Visible;
                BtnNext.Visibility = Visibility.Visible;
                BtnNext.Content = lang.BtnInstall;
                BtnNext.IsEnabled = true;
            }
            else if (step == 3)
            {
                // Step 3 leaves BtnNext.IsEnabled untouched. Steps 1, 2 and 4 each set it back to
                // true when they show the button.
                BtnBack.Visibility = Visibility.Collapsed;
                BtnCancel.Visibility = Visibility.Collapsed;
                BtnNext.Visibility = Visibility.Collapsed;
            }
            else if (step == 4)
            {
                BtnBack.Visibility = Visibility.Collapsed;
                BtnCancel.Visibility = Visibility.Collapsed;
                BtnNext.Visibility = Visibility.Visible;
                BtnNext.Content = lang.BtnFinish;
                BtnNext.IsEnabled = true;
            }
        }

        private void BtnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // The Windows Forms folder dialog starts at the path currently typed in the box.
            var dialog = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = "Seleziona la cartella di installazione per Uptime",
                SelectedPath = TxtInstallPath.Text
            };

            using (dialog)
            {
                // On cancel the text box keeps its previous value.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    TxtInstallPath.Text = dialog.SelectedPath;
                }
            }
        }

        // ==========================================
        // SELETTORE E GESTIONE LINGUE
        // ==========================================
        private void BtnLangSelect_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilt on every open so the highlight and checkmark follow the current language,
            // which may have changed since the list was last built.
            PopulateLanguageList();
            ViewLanguage.Visibility = Visibility.Visible;
        }

        private void CloseLanguagePicker_Click(object sender, RoutedEventArgs e)
        {
            ViewLanguage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears the panel and builds one clickable row per supported language. Each row has a
        /// code badge, the native name over the English name, and a checkmark for the current one.
        /// Colours and events are set in code, so changing the row look means editing this method.
        /// </summary>
        private void PopulateLanguageList()
        {
            PnlLanguageList.Children.Clear();
            var currentLang = SetupLocalization.Current;

            foreach (var lang in SetupLocalization.Supported)
            {
                // Languages are matched by Id, not by reference, to decide the highlighted row.
                bool isSelected = lang.Id == currentLang.Id;

                var border = new System.Windows.Controls.Border
                {
                    Background = new System.Windows.Media.SolidColorBrush(isSelected
                        ? System.Windows.Media.Color.FromArgb(255, 32, 42, 56)
                        : System.Windows.Media.Color.FromArgb(255, 26, 26, 32)),
                    BorderBrush = new System.Windows.Media.SolidColorBrush(isSelected
                        ? System.Windows.Media.Color.FromArgb(255, 76, 194, 255)
                        : System.Windows.Media.Color.FromArgb(255, 42, 44, 52)),
                    BorderThickness = new System.Windows.Thickness(1),
                    CornerRadius = new System.Windows.CornerRadius(7),
                    Padding = new System.Windows.Thickness(10, 8, 10, 8),
                    Margin = new System.Windows.Thickness(0, 0, 0, 5),
                    Cursor = System.Windows.Input.Cursors.Hand
                };

                var innerGrid = new System.Windows.Controls.Grid();
                innerGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = System.Windows.GridLength.Auto });
                innerGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star) });
                innerGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = System.Windows.GridLength.Auto });

                var codeBorder = new System.Windows.Controls.Border
                {
                    Background = new System.Windows.Media.SolidColorBrush(isSelected
                        ? System.Windows.Media.Color.FromArgb(255, 24, 48, 72)
                        : System.Windows.Media.Color.FromArgb(255, 20, 30, 42)),
                    BorderBrush = new System.Windows.Media.SolidColorBrush(isSelected
                        ? System.Windows.Media.Color.FromArgb(255, 76, 194, 255)
                        : System.Windows.Media.Color.FromArgb(255, 40, 60, 80)),
                    BorderThickness = new System.Windows.Thickness(1),
                    CornerRadius = new System.Windows.CornerRadius(4),
                    Padding = new System.Windows.Thickness(5, 2, 5, 2),
                    Margin = new System.Windows.Thickness(0, 0, 10, 0),
                    VerticalAlignment = System.Windows.VerticalAlignment.Center
                };
                var codeTxt = new System.Windows.Controls.TextBlock
                {
                    Text = lang.Code,
                    FontSize = 10.0,
                    FontWeight = FontWeights.Bold,
                    Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 76, 194, 255))
                };
                codeBorder.Child = codeTxt;
                System.Windows.Controls.Grid.SetColumn(codeBorder, 0);
                innerGrid.Children.Add(codeBorder);

                var namesStack = new System.Windows.Controls.StackPanel { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                var nativeTxt = new System.Windows.Controls.TextBlock
                {
                    Text = lang.Name,
                    FontSize = 12.5,
                    FontWeight = FontWeights.SemiBold,
                    Foreground = new System.Windows.Media.SolidColorBrush(isSelected
                        ? System.Windows.Media.Color.FromArgb(255, 76, 194, 255)
                        : System.Windows.Media.Color.FromArgb(255, 235, 235, 235))
                };
                var engTxt = new System.Windows.Controls.TextBlock
                {
                    Text = lang.EnglishName,
                    FontSize = 9.5,
                    Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 140, 140, 150)),
                    Margin = new System.Windows.Thickness(0, 1, 0, 0)
                };
                namesStack.Children.Add(nativeTxt);
                namesStack.Children.Add(engTxt);
                System.Windows.Controls.Grid.SetColumn(namesStack, 1);
                innerGrid.Children.Add(namesStack);

                // Only the selected row gets a third-column checkmark; the Auto width column stays
                // empty for the others.
                if (isSelected)
                {
                    var check = new Wpf.Ui.Controls.SymbolIcon
                    {
                        Symbol = SymbolRegular.Checkmark16,
                        Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 76, 194, 255)),
                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                        Margin = new System.Windows.Thickness(6, 0, 2, 0)
                    };
                    System.Windows.Controls.Grid.SetColumn(check, 2);
                    innerGrid.Children.Add(check);
                }

                border.Child = innerGrid;

                // The hover handlers check SetupLocalization.Current when they fire, not the
                // isSelected captured at build time. This way the current language's row keeps its
                // highlight while hovered.
                border.MouseEnter += (s, ev) =>
                {
                    if (lang.Id != SetupLocalization.Current.Id)
                    {
                        border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 36, 38, 46));
                        border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 76, 194, 255));
                    }
                };
                border.MouseLeave += (s, ev) =>
                {
                    if (lang.Id != SetupLocalization.Current.Id)
                    {
                        // These are the same unselected colours used when the row was built, so
                        // leaving restores the row's original look.
                        border.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 26, 26, 32));
                        border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 42, 44, 52));
                    }
                };

                // Selecting a language raises OnLanguageChanged through the Current setter. The
                // open list is not rebuilt here; it is rebuilt when the picker is opened next.
                // The Preview (tunnelling) event fires on the row even when the press lands on a
                // child text block.
                border.PreviewMouseLeftButtonDown += (s, ev) =>
                {
                    SetupLocalization.Current = lang;
                    ViewLanguage.Visibility = Visibility.Collapsed;
                };

                // Rows are added in the order of SetupLocalization.Supported.
                PnlLanguageList.Children.Add(border);
            }
        }
    }
}
