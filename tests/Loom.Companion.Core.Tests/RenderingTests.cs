/*
 * Checks MarkdownProjection.Parse and CodeHighlighter.Tokenize on small inputs and asserts the
 * exact blocks, inlines and tokens they produce.
 */
using Loom.Companion.Core.Rendering;

namespace Loom.Companion.Core.Tests;

/// <summary>The markdown projection and the code highlighter the transcript renders through.</summary>
public sealed class RenderingTests
{
    /// <summary>
    /// Fails unless the input parses to exactly one paragraph, so every input passed here must be a
    /// single paragraph.
    /// </summary>
    private static IReadOnlyList<MarkdownInline> Inlines(string markdown)
        => Assert.IsType<MarkdownParagraph>(Assert.Single(MarkdownProjection.Parse(markdown))).Inlines;

    [Fact]
    public void Markdown_StrikesOnlyDoubleTildes()
    {
        // Single tildes and double equals signs stay plain text, and only a pair of tildes yields
        // strikethrough.
        Assert.All(Inlines("H~2~O and ==marked=="), inline => Assert.IsType<MarkdownText>(inline));
        Assert.Contains(Inlines("a ~~gone~~ b"), inline => inline is MarkdownStrikethrough);
    }

    [Fact]
    public void Markdown_ShowsEntitiesAndInlineTagsAsText()
    {
        // The Cast throws on any inline that is not plain text, so this also proves nothing here
        // becomes markup; only the &amp; entity is decoded.
        var text = string.Concat(Inlines("Tom &amp; <kbd>Ctrl</kbd>").Cast<MarkdownText>().Select(inline => inline.Text));
        Assert.Equal("Tom & <kbd>Ctrl</kbd>", text);
    }

    [Fact]
    public void Markdown_KeepsCodeSpansInsideALinksText()
    {
        // The code span stays a child of the link instead of flattening into text, and the URL is
        // kept as written.
        var link = Assert.IsType<MarkdownLink>(Assert.Single(Inlines("[`bpy.ops.mesh`](https://example.com/ops)")));
        Assert.Equal("https://example.com/ops", link.Url);
        Assert.Equal(new MarkdownCodeSpan("bpy.ops.mesh"), Assert.Single(link.Inlines));
    }

    [Fact]
    public void Markdown_KeepsFenceLanguagesAndTaskStates()
    {
        var blocks = MarkdownProjection.Parse("```py\nx = 1\n```\n\n- [x] done\n- plain\n  - [ ] nested\n");

        Assert.Equal(new MarkdownCodeBlock("py", "x = 1"), blocks[0]);
        // Checked is true for [x] and null for an item with no box; only the two top-level items
        // are in Items, so the nested [ ] item is not compared here.
        Assert.Equal([true, null], Assert.IsType<MarkdownList>(blocks[1]).Items.Select(item => item.Checked));
    }

    [Fact]
    public void Highlighter_ClassifiesPythonAndLeavesOtherLanguagesPlain()
    {
        // In the Python source the raw string r'a\'b' stays one StringLiteral token, so its
        // escaped quote does not close it, and text between classified tokens joins into one Plain
        // run, such as " f" or "\ns ".
        var tokens = CodeHighlighter.Tokenize("def f(x): return len(x) + 1.5 # ok\ns = r'a\\'b'", "python");

        Assert.Equal(
        [
            (CodeTokenKind.Keyword, "def"), (CodeTokenKind.Plain, " f"), (CodeTokenKind.Operator, "("),
            (CodeTokenKind.Plain, "x"), (CodeTokenKind.Operator, "):"), (CodeTokenKind.Plain, " "),
            (CodeTokenKind.Keyword, "return"), (CodeTokenKind.Plain, " "), (CodeTokenKind.Builtin, "len"),
            (CodeTokenKind.Operator, "("), (CodeTokenKind.Plain, "x"), (CodeTokenKind.Operator, ")"),
            (CodeTokenKind.Plain, " "), (CodeTokenKind.Operator, "+"), (CodeTokenKind.Plain, " "),
            (CodeTokenKind.Number, "1.5"), (CodeTokenKind.Plain, " "), (CodeTokenKind.Comment, "# ok"),
            (CodeTokenKind.Plain, "\ns "), (CodeTokenKind.Operator, "="), (CodeTokenKind.Plain, " "),
            (CodeTokenKind.StringLiteral, "r'a\\'b'"),
        ], tokens.Select(token => (token.Kind, token.Text)));
        // A language the highlighter does not handle comes back as one Plain token holding the
        // whole text.
        Assert.Equal([new CodeToken(CodeTokenKind.Plain, "fn main() {}")], CodeHighlighter.Tokenize("fn main() {}", "rust"));
    }
}
