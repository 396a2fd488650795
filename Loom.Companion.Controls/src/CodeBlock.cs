using System.Linq;
using Loom.Companion.Core.Rendering;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Loom.Companion.Controls;

/// <summary>One syntax-highlighted code block: <c>CodePresenter</c> carries the code
/// (runs built over <see cref="CodeHighlighter"/>), with the language chip and Copy in
/// a trailing header. <see cref="Header"/> or <see cref="Label"/> override or extend
/// the header label.</summary>
public sealed partial class CodeBlock : UserControl
{
    public static readonly DependencyProperty CodeProperty =
        DependencyProperty.Register(nameof(Code), typeof(string), typeof(CodeBlock),
            new PropertyMetadata(null, OnContentChanged));

    public static readonly DependencyProperty CodeLanguageProperty =
        DependencyProperty.Register(nameof(CodeLanguage), typeof(string), typeof(CodeBlock),
            new PropertyMetadata(null, OnContentChanged));

    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(CodeBlock),
            new PropertyMetadata(null, OnContentChanged));

    public static readonly DependencyProperty HeaderProperty =
        DependencyProperty.Register(nameof(Header), typeof(string), typeof(CodeBlock),
            new PropertyMetadata(null, OnContentChanged));

    /// <summary>
    /// Infinity by default, so the code area grows with its content unless a cap is set.
    /// </summary>
    public static readonly DependencyProperty MaxCodeHeightProperty =
        DependencyProperty.Register(nameof(MaxCodeHeight), typeof(double), typeof(CodeBlock),
            new PropertyMetadata(double.PositiveInfinity));

    public CodeBlock()
    {
        InitializeComponent();
        // A theme change must rebuild, since each token brush is resolved for the theme current at
        // build time.
        ActualThemeChanged += (_, _) => Rebuild();
        // Rebuilds on Loaded as well, because ActualTheme is only settled once the control is in
        // the tree.
        Loaded += (_, _) => Rebuild();
    }

    public string? Code { get => (string?)GetValue(CodeProperty); set => SetValue(CodeProperty, value); }
    public string? CodeLanguage { get => (string?)GetValue(CodeLanguageProperty); set => SetValue(CodeLanguageProperty, value); }
    public string? Label { get => (string?)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }

    public string? Header { get => (string?)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

    public double MaxCodeHeight { get => (double)GetValue(MaxCodeHeightProperty); set => SetValue(MaxCodeHeightProperty, value); }

    /// <summary>The header chip's text derived from the language: "Python" for python/py,
    /// otherwise the language with its first letter upper-cased; no language → "Code".
    /// A label is appended after a middle dot.</summary>
    private static string HeaderFor(string? language, string? label)
    {
        // For example "rust" becomes "Rust" and "py" becomes "Python"; any other value keeps the
        // rest of its casing as given.
        string kind = language switch
        {
            null or "" => "Code",
            "python" or "py" => "Python",
            _ => char.ToUpperInvariant(language[0]) + language[1..],
        };
        // For example language "python" with label "main" gives "Python · main".
        return string.IsNullOrEmpty(label) ? kind : kind + " · " + label;
    }

    private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((CodeBlock)d).Rebuild();

    /// <summary>(Re)builds the color runs from the core tokenizer — also on a
    /// theme change, because each token's brush resolves for the theme it was
    /// built under.</summary>
    private void Rebuild()
    {
        // Applied only at rebuild time, since this property has no change callback of its own.
        CodeScroll.MaxHeight = MaxCodeHeight;

        // A non-empty Header replaces the derived text entirely, and Label is ignored in that
        // case.
        HeaderText.Text = string.IsNullOrEmpty(Header) ? HeaderFor(CodeLanguage, Label) : Header;

        // Looked up at rebuild, so a missing resource key throws here rather than at load.
        Surface.Style = (Style)Application.Current.Resources["ToolResultSurfaceStyle"];

        // The old runs are cleared first, so a rebuild never appends a second copy of the code.
        CodePresenter.Blocks.Clear();
        var paragraph = new Microsoft.UI.Xaml.Documents.Paragraph();
        foreach (CodeToken token in CodeHighlighter.Tokenize(Code, CodeLanguage))
        {
            var run = new Microsoft.UI.Xaml.Documents.Run { Text = token.Text };
            Brush? brush = SyntaxPalette.BrushFor(token.Kind, ActualTheme);
            // Tokens without a palette brush keep the inherited foreground.
            if (brush is not null)
                run.Foreground = brush;
            paragraph.Inlines.Add(run);
        }
        CodePresenter.Blocks.Add(paragraph);
    }

    /// <summary>Puts the code on the clipboard and switches the button's label
    /// to "Copied".</summary>
    private void OnCopyClicked(object sender, RoutedEventArgs e)
    {
        var package = new Windows.ApplicationModel.DataTransfer.DataPackage();
        package.SetText(Code ?? "");
        Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(package);
        // Nothing here resets the label, so it stays "Copied" after the first click.
        CopyLabel.Text = "Copied";
    }
}
