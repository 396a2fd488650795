using System.Collections.Generic;

namespace Loom.Companion.Core.Rendering;

/// <summary>
/// &gt;-quote: contains other block nodes (paragraph, list, etc.).
/// Nested quotes recurse naturally because each child can itself
/// be a <see cref="MarkdownQuote"/>.
/// </summary>
/// <param name="Blocks">Blocks nested inside the quote.</param>
public sealed record MarkdownQuote(
    IReadOnlyList<MarkdownBlock> Blocks) : MarkdownBlock;

/// <summary>
/// GFM-style table. Each <see cref="MarkdownTableRow"/> is either a
/// header row or a body row; each row holds its cells.
/// </summary>
public sealed record MarkdownTable(
    IReadOnlyList<MarkdownTableRow> Rows) : MarkdownBlock;
/// <summary>
/// One row of a table; IsHeader marks whether it is a header row or a body row, and the shown code
/// does not require header rows to come first or to appear at all.
/// </summary>
public sealed record MarkdownTableRow(
    bool IsHeader,
    IReadOnlyList<MarkdownTableCell> Cells) : MarkdownNode;
/// <summary>
/// One table cell holding inline content only, so a cell cannot contain block nodes such as quotes,
/// tables or nested paragraphs. An empty cell is simply an empty inline list.
/// </summary>
public sealed record MarkdownTableCell(
    IReadOnlyList<MarkdownInline> Inlines) : MarkdownNode;

/// <summary>
/// Horizontal rule (<c>---</c> / <c>***</c> / <c>___</c>).
/// </summary>
public sealed record MarkdownThematicBreak : MarkdownBlock;

/// <summary>
/// Marker base for inline-level nodes — text leaves and inline
/// containers (text run, emphasis, code span, link, image).
/// </summary>
public abstract record MarkdownInline : MarkdownNode;

/// <summary>
/// Plain text leaf.
/// </summary>
public sealed record MarkdownText(string Text) : MarkdownInline;

/// <summary>
/// Bold / italic. <c>**foo**</c> = <c>Strong=true</c>,
/// <c>*foo*</c> = <c>Strong=false</c>. Supports nested
/// emphasis (<c>***foo***</c>) via the child list.
/// </summary>
public sealed record MarkdownEmphasis(
    bool Strong,
    IReadOnlyList<MarkdownInline> Inlines) : MarkdownInline;

/// <summary>
/// GFM-style <c>~~strikethrough~~</c>.
/// </summary>
public sealed record MarkdownStrikethrough(
    IReadOnlyList<MarkdownInline> Inlines) : MarkdownInline;

/// <summary>
/// Inline code (<c>`foo`</c>).
/// </summary>
public sealed record MarkdownCodeSpan(string Text) : MarkdownInline;

/// <summary>
/// Inline hyperlink. URL is preserved verbatim; the consumer
/// decides whether to honor it.
/// </summary>
public sealed record MarkdownLink(
    string Url,
    IReadOnlyList<MarkdownInline> Inlines) : MarkdownInline;

/// <summary>
/// Inline image. <see cref="Alt"/> is the original alt-text.
/// </summary>
public sealed record MarkdownImage(string Url, string Alt) : MarkdownInline;

/// <summary>
/// Hard line break.
/// </summary>
public sealed record MarkdownLineBreak : MarkdownInline;
