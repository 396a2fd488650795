/*
 * Shows a Markdown message above a version line, and renders again whenever Message or
 * CompanionVersion changes, the control loads, or its theme changes. Render rebuilds the content
 * panel from MarkdownRenderer output. If the parsed message starts with a heading and the first
 * rendered block is a RichTextBlock, that block is centered and given the heading style. The close
 * button raises CloseRequested for the host to handle.
 */
using System.Collections.Generic;
using Loom.Companion.Core.Rendering;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Loom.Companion.Controls;

public sealed partial class UnsupportedSurface : UserControl
{
    /// <summary>
    /// The default is an empty string, and every change goes through OnContentChanged to Render.
    /// </summary>
    public static readonly DependencyProperty MessageProperty =
        DependencyProperty.Register(
            nameof(Message),
            typeof(string),
            typeof(UnsupportedSurface),
            new PropertyMetadata("", OnContentChanged));

    public static readonly DependencyProperty CompanionVersionProperty =
        DependencyProperty.Register(
            nameof(CompanionVersion),
            typeof(string),
            typeof(UnsupportedSurface),
            new PropertyMetadata("", OnContentChanged));

    public UnsupportedSurface()
    {
        InitializeComponent();
        Loaded += (_, _) => Render();
        ActualThemeChanged += (_, _) => Render();
    }

    public event Action? CloseRequested;

    public string Message
    {
        get => (string)GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    public string CompanionVersion
    {
        get => (string)GetValue(CompanionVersionProperty);
        set => SetValue(CompanionVersionProperty, value);
    }

    private static void OnContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        ((UnsupportedSurface)sender).Render();
    }

    private void Render()
    {
        // Skips rendering while the named content panel is not available.
        if (MarkdownContent == null)
        {
            return;
        }

        // Clearing first stops repeated renders from stacking duplicate blocks.
        MarkdownContent.Children.Clear();
        IReadOnlyList<UIElement> blocks = MarkdownRenderer.Render(Message, ActualTheme);
        foreach (UIElement block in blocks)
        {
            MarkdownContent.Children.Add(block);
        }

        // The message is parsed a second time only to learn whether its first block is a heading,
        // on the assumption that rendered block zero matches parsed block zero.
        IReadOnlyList<MarkdownBlock> parsed = MarkdownProjection.Parse(Message);
        if (parsed.Count > 0 && parsed[0] is MarkdownHeading && blocks.Count > 0 &&
            blocks[0] is RichTextBlock textBlock)
        {
            textBlock.TextAlignment = TextAlignment.Center;
            textBlock.Style = (Style)Application.Current.Resources["UnsupportedHeadingStyle"];
        }

        // With the empty default version this shows "Loom app " with nothing after it.
        VersionText.Text = "Loom app " + CompanionVersion;
    }

    private void OnCloseClicked(object sender, RoutedEventArgs e)
    {
        // Does nothing when no handler is subscribed.
        CloseRequested?.Invoke();
    }
}
