// Stand-in for the WPF-UI control library (package WPF-UI), which the registry here does not
// serve. It holds only what the two programs use. Each control derives from its WPF counterpart
// and keeps WPF's own look; icon glyphs are blank, as the icon font is art that we don't have.
using System.Windows;
using System.Windows.Markup;
using Wpf.Ui.Appearance;

[assembly: XmlnsDefinition("http://schemas.lepo.co/wpfui/2022/xaml", "Wpf.Ui.Controls")]
[assembly: XmlnsPrefix("http://schemas.lepo.co/wpfui/2022/xaml", "ui")]

namespace Wpf.Ui.Appearance
{
    /// <summary>The colour role of a button; the stand-in keeps it without restyling.</summary>
    public enum ControlAppearance
    {
        Primary,
        Secondary,
        Transparent,
        Success
    }
}

namespace Wpf.Ui.Controls
{
    /// <summary>
    /// A window whose content may take the place of the system title bar: with
    /// ExtendsContentIntoTitleBar the system chrome is dropped, so the window's own title bar
    /// and close button are the only ones.
    /// </summary>
    public class FluentWindow : Window
    {
        private bool _extendsContentIntoTitleBar;

        public bool ExtendsContentIntoTitleBar
        {
            get => _extendsContentIntoTitleBar;
            set
            {
                _extendsContentIntoTitleBar = value;
                if (value)
                {
                    WindowStyle = WindowStyle.None;
                }
            }
        }
    }

    public class Button : System.Windows.Controls.Button
    {
        private object? _icon;

        public ControlAppearance Appearance { get; set; } = ControlAppearance.Secondary;

        /// <summary>A button with no content of its own shows its icon as the content.</summary>
        public object? Icon
        {
            get => _icon;
            set
            {
                _icon = value;
                if (Content == null)
                {
                    Content = value;
                }
            }
        }
    }

    public class TextBox : System.Windows.Controls.TextBox
    {
    }

    /// <summary>A busy indicator; WPF's indeterminate progress bar stands in for the ring.</summary>
    public class ProgressRing : System.Windows.Controls.ProgressBar
    {
    }

    /// <summary>An icon from the symbol font. The font is missing, so the glyph stays blank.</summary>
    public class SymbolIcon : System.Windows.Controls.TextBlock
    {
        public SymbolRegular Symbol { get; set; }

        public bool Filled { get; set; }
    }

    /// <summary>Backs {ui:SymbolIcon Dismiss16} and {ui:SymbolIcon Symbol=Dismiss24, Filled=True}.</summary>
    public class SymbolIconExtension : MarkupExtension
    {
        public SymbolIconExtension()
        {
        }

        public SymbolIconExtension(SymbolRegular symbol)
        {
            Symbol = symbol;
        }

        [ConstructorArgument("symbol")]
        public SymbolRegular Symbol { get; set; }

        public bool Filled { get; set; }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return new SymbolIcon { Symbol = Symbol, Filled = Filled };
        }
    }

    /// <summary>The symbols that the programs name.</summary>
    public enum SymbolRegular
    {
        ArrowClockwise24,
        ArrowExpand16,
        ArrowSync20,
        ArrowSync24,
        Checkmark16,
        Checkmark24,
        CheckmarkCircle16,
        CheckmarkCircle24,
        ChevronDown20,
        ChevronLeft24,
        Copy16,
        Copy24,
        Dismiss16,
        Dismiss24,
        Globe24,
        Pin24,
        PinOff24,
        Power24,
        Timer24,
        TvUsb24,
        Warning24
    }
}
