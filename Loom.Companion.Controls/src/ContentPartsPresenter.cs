using System.Collections.Generic;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Rendering;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Loom.Companion.Controls;

/// <summary>Message content as a stack: text parts as rendered markdown
/// (MarkdownRenderer), image parts as embedded images, in part order. Rebuilt
/// on every theme change too, because the renderer's brushes resolve per theme
/// at build.</summary>
public sealed class ContentPartsPresenter : StackPanel
{
    public static readonly DependencyProperty PartsProperty =
        DependencyProperty.Register(nameof(Parts), typeof(IReadOnlyList<ContentPart>),
            typeof(ContentPartsPresenter), new PropertyMetadata(null, OnPartsChanged));

    public ContentPartsPresenter()
    {
        Spacing = 10;
        // Rebuilt on theme change because the renderer resolves brushes for the theme at build
        // time; existing elements would keep the old colors.
        ActualThemeChanged += (_, _) => Rebuild();
    }

    public IReadOnlyList<ContentPart>? Parts
    {
        get => (IReadOnlyList<ContentPart>?)GetValue(PartsProperty);
        set => SetValue(PartsProperty, value);
    }

    private static void OnPartsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((ContentPartsPresenter)d).Rebuild();

    private void Rebuild()
    {
        // Cleared before the null check, so setting Parts to null empties the stack.
        Children.Clear();
        if (Parts is null) return;
        foreach (ContentPart part in Parts)
        {
            switch (part)
            {
                case TextContentPart text:
                    // One text part may render to several elements, all added in order.
                    foreach (UIElement element in MarkdownRenderer.Render(text.Text, ActualTheme))
                        Children.Add(element);
                    break;
                // Part types other than text and image are skipped silently.
                case ImageContentPart image:
                    Children.Add(new EmbeddedImage
                    {
                        Base64Data = image.Data,
                        Caption = "",
                    });
                    break;
            }
        }
    }
}
