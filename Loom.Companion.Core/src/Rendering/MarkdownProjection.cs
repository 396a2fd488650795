using System.Linq;
using Markdig;
using Markdig.Extensions.EmphasisExtras;
using Markdig.Extensions.Tables;
using Markdig.Extensions.TaskLists;
using Markdig.Syntax;
using Markdig.Syntax.Inlines;

namespace Loom.Companion.Core.Rendering;

/// <summary>
/// Walks a Markdig <see cref="Block"/> tree into the provider-neutral <see
/// cref="MarkdownBlock"/> projection. The converter switches are exhaustive, so a Markdig
/// node the projection does not model is dropped (leaf kinds fall back to their raw text)
/// rather than rendered wrong. An exception degrades the whole message to one plain
/// paragraph of the raw source.
/// </summary>
public static class MarkdownProjection
{
    /// <summary>
    /// Built once and shared. These extensions decide which node kinds the converters can meet:
    /// tables, task lists, autolinks, and '~' strikethrough from the emphasis extras.
    /// </summary>
    private static readonly MarkdownPipeline Pipeline = new MarkdownPipelineBuilder()
        .UsePipeTables()
        .UseEmphasisExtras(EmphasisExtraOptions.Strikethrough)
        .UseTaskLists()
        .UseAutoLinks()
        .Build();

    public static IReadOnlyList<MarkdownBlock> Parse(string markdown)
    {
        // Null or empty input gives no blocks rather than an empty paragraph.
        if (string.IsNullOrEmpty(markdown))
        {
            return [];
        }

        try
        {
            return ConvertBlocks(Markdig.Markdown.Parse(markdown, Pipeline));
        }
        catch
        {
            return [new MarkdownParagraph([new MarkdownText(markdown)])];
        }
    }

    /// <summary>
    /// Blocks that convert to null are dropped, so the result can be shorter than the input.
    /// </summary>
    private static List<MarkdownBlock> ConvertBlocks(IEnumerable<Block> blocks)
    {
        var result = new List<MarkdownBlock>();
        foreach (var block in blocks)
        {
            var converted = ConvertBlock(block);
            if (converted is not null)
            {
                result.Add(converted);
            }
        }

        return result;
    }

    /// <summary>
    /// FencedCodeBlock must stay above CodeBlock, which it derives from, and the ContainerBlock and
    /// LeafBlock catch-alls must come last. An unknown container with exactly one child is
    /// unwrapped; zero or several children are wrapped in a quote.
    /// </summary>
    private static MarkdownBlock? ConvertBlock(Block block) => block switch
    {
        HeadingBlock heading => new MarkdownHeading(heading.Level, ConvertInlines(heading.Inline)),
        ParagraphBlock paragraph => new MarkdownParagraph(ConvertInlines(paragraph.Inline)),
        Table table => ConvertTable(table),
        ListBlock list => ConvertList(list),
        QuoteBlock quote => new MarkdownQuote(ConvertBlocks(quote)),
        FencedCodeBlock fenced => new MarkdownCodeBlock(
            string.IsNullOrWhiteSpace(fenced.Info) ? null : fenced.Info,
            fenced.Lines.ToString()),
        CodeBlock code => new MarkdownCodeBlock(null, code.Lines.ToString()),
        ThematicBreakBlock => new MarkdownThematicBreak(),
        ContainerBlock container => ConvertBlocks(container) switch
        {
            [var single] => single,
            var children => new MarkdownQuote(children),
        },
        LeafBlock leaf => new MarkdownParagraph([new MarkdownText(RawText(leaf))]),
        _ => null,
    };

    private static MarkdownList ConvertList(ListBlock list)
    {
        var items = new List<MarkdownListItem>();
        foreach (var child in list)
        {
            if (child is not ListItemBlock item)
            {
                continue;
            }

            // The checkbox sits inside the item's first paragraph, so only that paragraph's inlines
            // are searched; a nested list's checkboxes belong to its own items. Items without one
            // get null, which keeps "not a task" apart from "unchecked".
            var checkbox = item.OfType<ParagraphBlock>().FirstOrDefault()?.Inline?.OfType<TaskList>().FirstOrDefault();
            items.Add(new MarkdownListItem(ConvertBlocks(item), checkbox?.Checked));
        }

        return new MarkdownList(list.IsOrdered, items);
    }

    private static MarkdownTable ConvertTable(Table table)
    {
        var rows = new List<MarkdownTableRow>();
        // Non-row children are skipped. Header rows keep their flag, so the first row can be drawn
        // differently.
        foreach (var rowObject in table)
        {
            if (rowObject is not TableRow row)
            {
                continue;
            }

            var cells = new List<MarkdownTableCell>();
            foreach (var cellObject in row)
            {
                if (cellObject is not TableCell cell)
                {
                    continue;
                }

                // GFM cells hold one paragraph; only its inlines are kept.
                var inline = cell.OfType<ParagraphBlock>().FirstOrDefault()?.Inline;
                // A cell with no paragraph becomes an empty cell, which keeps the column count of
                // the row.
                cells.Add(new MarkdownTableCell(ConvertInlines(inline)));
            }

            rows.Add(new MarkdownTableRow(row.IsHeader, cells));
        }

        return new MarkdownTable(rows);
    }

    private static List<MarkdownInline> ConvertInlines(ContainerInline? container)
    {
        var result = new List<MarkdownInline>();
        if (container is null)
        {
            return result;
        }

        foreach (var inline in container)
        {
            var converted = ConvertInline(inline);
            if (converted is not null)
            {
                result.Add(converted);
            }
        }

        return result;
    }

    /// <summary>
    /// Arm order matters: the tilde test must precede plain emphasis, images precede links, and the
    /// ContainerInline arm must follow the specific kinds that derive from it. TaskList yields null
    /// because ConvertList already records the checkbox.
    /// </summary>
    private static MarkdownInline? ConvertInline(Inline inline) => inline switch
    {
        LiteralInline literal => new MarkdownText(literal.Content.ToString()),
        TaskList => null,
        EmphasisInline emphasis when emphasis.DelimiterChar == '~' =>
            new MarkdownStrikethrough(ConvertInlines(emphasis)),
        EmphasisInline emphasis => new MarkdownEmphasis(emphasis.DelimiterCount >= 2, ConvertInlines(emphasis)),
        CodeInline code => new MarkdownCodeSpan(code.Content),
        LinkInline { IsImage: true } image => new MarkdownImage(image.Url ?? "", InlineText(image)),
        LinkInline link => new MarkdownLink(link.Url ?? "", ConvertInlines(link)),
        AutolinkInline autolink =>
            new MarkdownLink(autolink.Url, [new MarkdownText(autolink.Url)]),
        LineBreakInline => new MarkdownLineBreak(),
        HtmlEntityInline entity => new MarkdownText(entity.Transcoded.ToString()),
        HtmlInline html => new MarkdownText(html.Tag),
        ContainerInline container => ConvertInlines(container) switch
        {
            [var single] => single,
            var children => new MarkdownEmphasis(false, children),
        },
        _ => inline.ToString() is { Length: > 0 } text ? new MarkdownText(text) : null,
    };

    /// <summary>
    /// Returns null rather than "" when the image has no literal text, so the alt text reads as
    /// absent.
    /// </summary>
    private static string? InlineText(ContainerInline container)
    {
        var text = string.Concat(container.FindDescendants<LiteralInline>().Select(l => l.Content.ToString()));
        return string.IsNullOrEmpty(text) ? null : text;
    }

    /// <summary>
    /// Reassembles a leaf block's raw source from its lines, or from its inlines when it
    /// has no lines.
    /// </summary>
    private static string RawText(LeafBlock leaf)
    {
        var lines = leaf.Lines.Lines;
        // A leaf may have no line array at all. In that case its inlines are used, or "" when it
        // has none.
        if (lines is null || lines.Length <= 0)
        {
            return leaf.Inline?.ToString() ?? "";
        }

        return leaf.Lines.ToString();
    }
}
