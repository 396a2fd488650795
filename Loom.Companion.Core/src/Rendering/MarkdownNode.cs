using System.Collections.Generic;

namespace Loom.Companion.Core.Rendering;

/// <summary>
/// The structure of a transcript message's markdown body.
/// </summary>
public abstract record MarkdownNode;

/// <summary>A block-level node: one row (or nested row group) in the rendered body.</summary>
public abstract record MarkdownBlock : MarkdownNode;

/// <summary>A prose paragraph.</summary>
public sealed record MarkdownParagraph(IReadOnlyList<MarkdownInline> Inlines) : MarkdownBlock;

/// <summary>A heading with its <paramref name="Level"/>.</summary>
public sealed record MarkdownHeading(int Level, IReadOnlyList<MarkdownInline> Inlines) : MarkdownBlock;

/// <summary>
/// A code block with its fence language and verbatim text; Python text can be highlighted
/// through <see cref="CodeHighlighter"/>.
/// </summary>
public sealed record MarkdownCodeBlock(string Language, string Text) : MarkdownBlock;

/// <summary>An ordered or bullet list.</summary>
public sealed record MarkdownList(bool Ordered, IReadOnlyList<MarkdownListItem> Items) : MarkdownBlock;

/// <summary>
/// One list item: its own blocks, and an optional task-list check state.
/// </summary>
public sealed record MarkdownListItem(
    IReadOnlyList<MarkdownBlock> Blocks,
    bool? Checked) : MarkdownNode;
