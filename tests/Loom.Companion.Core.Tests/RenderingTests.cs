using Loom.Companion.Core.Rendering;

namespace Loom.Companion.Core.Tests;

/// <summary>The markdown projection and the code highlighter the transcript renders through.</summary>
public sealed class RenderingTests
{
    private static IReadOnlyList<MarkdownInline> Inlines(string markdown)
        => Assert.IsType<MarkdownParagraph>(Assert.Single(MarkdownProjection.Parse(markdown))).Inlines;

    [Fact]
    public void Markdown_StrikesOnlyDoubleTildes()
    {
        Assert.All(Inlines("H~2~O and ==marked=="), inline => Assert.IsType<MarkdownText>(inline));
        Assert.Contains(Inlines("a ~~gone~~ b"), inline => inline is MarkdownStrikethrough);
    }

    [Fact]
    public void Markdown_ShowsEntitiesAndInlineTagsAsText()
    {
        var text = string.Concat(Inlines("Tom &amp; <kbd>Ctrl</kbd>").Cast<MarkdownText>().Select(inline => inline.Text));
        Assert.Equal("Tom & <kbd>Ctrl</kbd>", text);
    }
}
