/*
 * Converts a Markdown string into a flat list of WinUI elements, one per top-level block returned
 * by MarkdownProjection.Parse. Render hands each block to RenderBlock, which dispatches on block
 * type. Lists, list items and quotes recurse back into RenderBlock for their nested blocks, and
 * text-bearing blocks go through TextBlockOf, AddInlines and RenderInline for inline formatting.
 * The theme is passed down every call, but only the inline code pill reads it. Other colours and
 * fonts come from named entries in Application.Current.Resources, so those keys must exist before
 * rendering.
 */
using Loom.Companion.Core.Rendering;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Windows.UI.Text;

namespace Loom.Companion.Controls;

/// <summary>
/// Native Markdown renderer — turns <see cref="MarkdownBlock"/> trees into a tree of WinUI
/// controls with StackPanel/Grid layout.
/// </summary>
public static class MarkdownRenderer
{
    /// <summary>
    /// Blocks that RenderBlock maps to null are dropped, so the result can hold fewer elements than
    /// the parser produced blocks.
    /// </summary>
    public static IReadOnlyList<UIElement> Render(string? markdown, ElementTheme theme)
    {
        var elements = new List<UIElement>();
        foreach (var block in MarkdownProjection.Parse(markdown))
            if (RenderBlock(block, theme) is { } element) elements.Add(element);
        return elements;
    }

    /// <summary>
    /// Heading levels 1 and 2 get size 20, level 3 gets 16, and deeper levels get 14, like a
    /// paragraph but SemiBold; for example, Level 4 gives 14. Code blocks lose only trailing
    /// newlines, so "x\n\n" shows as "x". Unmatched block kinds yield null for callers to skip.
    /// </summary>
    private static UIElement? RenderBlock(MarkdownBlock block, ElementTheme theme) => block switch
    {
        MarkdownParagraph p => TextBlockOf(p.Inlines, theme, 14, FontWeights.Normal),
        MarkdownHeading h => TextBlockOf(h.Inlines, theme, h.Level <= 2 ? 20 : h.Level == 3 ? 16 : 14,
            FontWeights.SemiBold),
        MarkdownCodeBlock code => new CodeBlock { CodeLanguage = code.Language, Code = code.Text.TrimEnd('\n') },
        MarkdownList list => RenderList(list, theme),
        MarkdownQuote quote => RenderQuote(quote, theme),
        MarkdownTable table => RenderTable(table, theme),
        MarkdownThematicBreak => new Border
        {
            Height = 1,
            Margin = new Thickness(0, 6, 0, 6),
            Style = (Style)Application.Current.Resources["MarkdownDividerStyle"],
        },
        _ => null,
    };

    private static RichTextBlock TextBlockOf(IReadOnlyList<MarkdownInline> inlines, ElementTheme theme,
        double fontSize, Windows.UI.Text.FontWeight weight)
    {
        // Each paragraph or heading becomes its own RichTextBlock holding a single Paragraph, with
        // text selection turned on.
        var block = new RichTextBlock { FontSize = fontSize, TextWrapping = TextWrapping.Wrap, IsTextSelectionEnabled = true };
        var paragraph = new Paragraph { FontWeight = weight };
        AddInlines(paragraph.Inlines, inlines, theme);
        block.Blocks.Add(paragraph);
        return block;
    }

    /// <summary>
    /// A Hyperlink holds only Run and Span, so inside a link (<paramref name="inLink"/>) the code
    /// pill and the line break are rendered as text runs instead.
    /// </summary>
    private static void AddInlines(InlineCollection target, IReadOnlyList<MarkdownInline> inlines, ElementTheme theme,
        bool inLink = false)
    {
        // Inlines are added one per source inline, in source order, with inLink passed through
        // unchanged.
        foreach (var inline in inlines) target.Add(RenderInline(inline, theme, inLink));
    }

    /// <summary>
    /// Strong emphasis is matched before plain emphasis because switch arms are tried in order. The
    /// inLink flag is threaded into Bold, Italic and strikethrough spans, so code spans and breaks
    /// nested deeper inside a link still become plain Runs. Images render as a picture glyph plus
    /// any alt text, not the image itself. Unmatched inlines become an empty Run, so the collection
    /// never receives null.
    /// </summary>
    private static Microsoft.UI.Xaml.Documents.Inline RenderInline(MarkdownInline inline, ElementTheme theme,
        bool inLink) => inline switch
    {
        MarkdownText t => new Microsoft.UI.Xaml.Documents.Run { Text = t.Text },
        MarkdownEmphasis { Strong: true } b => WrapSpan(new Bold(), b.Inlines, theme, inLink),
        MarkdownEmphasis e => WrapSpan(new Italic(), e.Inlines, theme, inLink),
        MarkdownStrikethrough s => WrapSpan(new Span { TextDecorations = TextDecorations.Strikethrough },
            s.Inlines, theme, inLink),
        MarkdownCodeSpan code when inLink => new Microsoft.UI.Xaml.Documents.Run
        {
            Text = code.Text,
            FontFamily = (FontFamily)Application.Current.Resources["CodeFontFamily"],
        },
        MarkdownCodeSpan code => InlineCodePill(code.Text, theme),
        MarkdownLink link => RenderLink(link, theme),
        MarkdownImage img => new Microsoft.UI.Xaml.Documents.Run
        {
            Text = string.IsNullOrEmpty(img.Alt) ? "🖼" : $"🖼 {img.Alt}",
        },
        MarkdownLineBreak when inLink => new Microsoft.UI.Xaml.Documents.Run { Text = "\n" },
        MarkdownLineBreak => new Microsoft.UI.Xaml.Documents.LineBreak(),
        _ => new Microsoft.UI.Xaml.Documents.Run { Text = "" },
    };

    private static Span WrapSpan(Span span, IReadOnlyList<MarkdownInline> inlines, ElementTheme theme, bool inLink)
    {
        AddInlines(span.Inlines, inlines, theme, inLink);
        return span;
    }

    private static Hyperlink RenderLink(MarkdownLink link, ElementTheme theme)
    {
        var hyperlink = new Hyperlink();
        // Relative or malformed URLs fail the absolute TryCreate. The link text is still rendered,
        // but with no NavigateUri set.
        if (Uri.TryCreate(link.Url, UriKind.Absolute, out var uri)) hyperlink.NavigateUri = uri;
        // inLink is set to true here and stays true for every inline nested inside the link.
        AddInlines(hyperlink.Inlines, link.Inlines, theme, inLink: true);
        return hyperlink;
    }

    /// <summary>Inline code span — a monospace pill.</summary>
    private static InlineUIContainer InlineCodePill(string text, ElementTheme theme)
    {
        // Dark theme uses white at alpha 24 (about 9% opacity); any other theme uses black at
        // alpha 18. Either way the pill is a faint tint over the surrounding background.
        var pill = new Border
        {
            Background = new SolidColorBrush(theme == ElementTheme.Dark
                ? Argb(24, 255, 255, 255) : Argb(18, 0, 0, 0)),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(6, 0, 6, 1),
            Child = new TextBlock
            {
                Text = text,
                FontFamily = (FontFamily)Application.Current.Resources["CodeFontFamily"],
                FontSize = 12.5,
            },
        };
        // InlineUIContainer lets the Border sit in the text flow. A Hyperlink can't hold this
        // element type, which is why links take the Run branch instead.
        return new InlineUIContainer { Child = pill };
    }

    private static StackPanel RenderList(MarkdownList list, ElementTheme theme)
    {
        var panel = new StackPanel { Spacing = 4 };
        // Numbering always starts at 1 and rises by one per item. It is still incremented for
        // unordered and task lists, where MarkerFor ignores it.
        var number = 1;
        foreach (var item in list.Items)
        {
            var row = new Grid { Margin = new Thickness(0, 0, 0, 0) };
            // A fixed 24-pixel marker column, with the content filling the remaining width.
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var marker = MarkerFor(list, item, number);
            Grid.SetColumn(marker, 0);
            row.Children.Add(marker);

            var content = new StackPanel { Spacing = 4 };
            // Item blocks recurse through RenderBlock, so nested lists, quotes and code blocks
            // indent under the marker column.
            foreach (var block in item.Blocks)
                if (RenderBlock(block, theme) is { } element) content.Children.Add(element);
            Grid.SetColumn(content, 1);
            row.Children.Add(content);

            panel.Children.Add(row);
            number++;
        }
        return panel;
    }

    private static FrameworkElement MarkerFor(MarkdownList list, MarkdownListItem item, int number)
    {
        // A non-null Checked marks a task item. It gets a check-box glyph chosen by done instead
        // of a bullet or number, whether or not the list is ordered.
        if (item.Checked is { } done)
        {
            return new FontIcon
            {
                FontFamily = (FontFamily)Application.Current.Resources["SymbolThemeFontFamily"],
                FontSize = 14,
                Glyph = done ? "\uE73E" : "\uEA3A",
                Margin = new Thickness(0, 2, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left,
                Style = (Style)Application.Current.Resources["MarkdownMutedIconStyle"],
            };
        }
        // Ordered lists show "1.", "2." and so on from the running number; unordered lists show a
        // bullet.
        return new TextBlock
        {
            Text = list.Ordered ? $"{number}." : "•",
            FontSize = 14,
            Style = (Style)Application.Current.Resources["MarkdownMutedTextStyle"],
        };
    }

    private static Border RenderQuote(MarkdownQuote quote, ElementTheme theme)
    {
        var inner = new StackPanel { Spacing = 6 };
        foreach (var block in quote.Blocks)
            if (RenderBlock(block, theme) is { } element) inner.Children.Add(element);

        // The left-only 2-pixel border draws the quote bar, and its colour comes from the named
        // style.
        return new Border
        {
            BorderThickness = new Thickness(2, 0, 0, 0),
            Style = (Style)Application.Current.Resources["MarkdownQuoteBorderStyle"],
            Padding = new Thickness(12, 2, 0, 2),
            Child = inner,
        };
    }

    /// <summary>GFM table — a header row over body rows, bordered cells.</summary>
    private static Grid RenderTable(MarkdownTable table, ElementTheme theme)
    {
        // The column count is the widest row, so short rows are padded with empty cells. For
        // example, rows of 2, 3 and 2 cells give 3 columns, and the shorter rows get a blank third
        // cell. The zero check is needed because Max throws on an empty sequence.
        var columnCount = table.Rows.Count == 0 ? 0 : table.Rows.Max(r => r.Cells.Count);
        var grid = new Grid
        {
            Style = (Style)Application.Current.Resources["MarkdownTableStyle"],
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
        };
        for (var c = 0; c < columnCount; c++)
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        for (var r = 0; r < table.Rows.Count; r++) grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        // Every row gets a cell in every column, even where the row has fewer source cells, so the
        // grid stays rectangular.
        for (var r = 0; r < table.Rows.Count; r++)
        {
            var row = table.Rows[r];
            for (var c = 0; c < columnCount; c++)
            {
                var text = new RichTextBlock { FontSize = 13, TextWrapping = TextWrapping.Wrap };
                // The row's IsHeader flag picks both the SemiBold weight and the header cell
                // style.
                var paragraph = new Paragraph { FontWeight = row.IsHeader ? FontWeights.SemiBold : FontWeights.Normal };
                if (c < row.Cells.Count) AddInlines(paragraph.Inlines, row.Cells[c].Inlines, theme);
                text.Blocks.Add(paragraph);

                var cell = new Border
                {
                    Style = (Style)Application.Current.Resources[row.IsHeader ? "MarkdownTableHeaderCellStyle" : "MarkdownTableCellStyle"],
                    BorderThickness = new Thickness(c == 0 ? 0 : 1, r == 0 ? 0 : 1, 0, 0),
                    Padding = new Thickness(10, 6, 10, 6),
                    Child = text,
                };
                Grid.SetRow(cell, r);
                Grid.SetColumn(cell, c);
                grid.Children.Add(cell);
            }
        }
        return grid;
    }

    /// <summary>
    /// A shorthand that keeps the pill's colour expressions short.
    /// </summary>
    private static Windows.UI.Color Argb(byte a, byte r, byte g, byte b) => Windows.UI.Color.FromArgb(a, r, g, b);
}
