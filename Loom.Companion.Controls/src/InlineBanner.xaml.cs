/*
 * Turns a transcript banner into controls: setting Banner asks TranscriptPresenter for a
 * descriptor and replaces Content with either an InfoBar or a plain bordered row. The InfoBar path
 * may embed rendered markdown and a Retry button. Close-button clicks and Retry clicks go to the
 * host's commands, which are read only when those events fire. The neutral row shows only the
 * message text beside an icon.
 */
using System.Windows.Input;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;

using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Rendering;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Controls;

/// <summary>
/// An inline transcript banner. The mapping to controls comes from
/// <see cref="TranscriptPresenter.Describe(BannerItem)"/>, so this control does not encode its
/// own taxonomy. Errors and other severe states use an InfoBar. Everything else uses a neutral,
/// low-contrast row.
///
/// The host decides what "dismiss" and "retry" mean. This control exposes them as injectable
/// commands: the dismiss command receives the banner, and the retry command receives no parameter.
/// </summary>
public sealed class InlineBanner : UserControl
{
    /// <summary>
    /// Each change rebuilds the whole content from the new banner, and setting null leaves the
    /// control empty.
    /// </summary>
    public static readonly DependencyProperty BannerProperty = DependencyProperty.Register(
        nameof(Banner), typeof(BannerItem), typeof(InlineBanner),
        new PropertyMetadata(null, OnBannerChanged));

    /// <summary>
    /// This property has no change callback because the Retry button reads it on each click, so a
    /// command set after the banner still takes effect.
    /// </summary>
    public static readonly DependencyProperty RetryCommandProperty = DependencyProperty.Register(
        nameof(RetryCommand), typeof(ICommand), typeof(InlineBanner), new PropertyMetadata(null));

    /// <summary>
    /// This command is read when the InfoBar closes, not when the bar is built, so it can be set
    /// before or after the banner.
    /// </summary>
    public static readonly DependencyProperty DismissCommandProperty = DependencyProperty.Register(
        nameof(DismissCommand), typeof(ICommand), typeof(InlineBanner), new PropertyMetadata(null));

    public InlineBanner()
    {
        // Stretch lets the bar or row fill the control's width instead of sizing to its text.
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
    }

    public BannerItem? Banner
    {
        get => (BannerItem?)GetValue(BannerProperty);
        set => SetValue(BannerProperty, value);
    }

    public ICommand? RetryCommand
    {
        get => (ICommand?)GetValue(RetryCommandProperty);
        set => SetValue(RetryCommandProperty, value);
    }

    public ICommand? DismissCommand
    {
        get => (ICommand?)GetValue(DismissCommandProperty);
        set => SetValue(DismissCommandProperty, value);
    }

    static void OnBannerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var self = (InlineBanner)d;
        // Content is replaced, not updated, so each banner gets new elements and handlers.
        self.Content = self.Build(e.NewValue as BannerItem);
    }

    UIElement? Build(BannerItem? banner)
    {
        if (banner is null) return null;
        var descriptor = TranscriptPresenter.Describe(banner);
        // Only Error and Informational get an InfoBar, and only Error gets a fixed title. Every
        // other severity falls to the neutral row, which uses just the message and ignores
        // closability, markdown and the action.
        return descriptor.Severity switch
        {
            BannerSeverity.Error => SeverityBar(descriptor, InfoBarSeverity.Error, "Something went wrong"),
            BannerSeverity.Informational => SeverityBar(descriptor, InfoBarSeverity.Informational, null),
            _ => NeutralRow(descriptor.Message)
        };
    }

    InfoBar SeverityBar(BannerDescriptor descriptor, InfoBarSeverity severity, string? title)
    {
        var bar = new InfoBar
        {
            IsOpen = true,
            IsClosable = descriptor.IsClosable,
            Severity = severity,
            Title = title
        };
        if (descriptor.IsMarkdown)
        {
            bar.Content = MarkdownMessage(descriptor.Message);
        }
        else
        {
            bar.Message = descriptor.Message;
        }
        AutomationProperties.SetAutomationId(bar, "BannerInfoBar");
        // Only a close-button click dismisses, so a close for another reason, such as setting
        // IsOpen to false, does not call the command. The banner passed is the one current at
        // close time.
        bar.Closed += (_, args) =>
        {
            if (args.Reason == InfoBarCloseReason.CloseButton &&
                DismissCommand is { } dismiss && dismiss.CanExecute(Banner))
            {
                dismiss.Execute(Banner);
            }
        };

        // Retry is the only action given a button, and any other action leaves the bar without
        // one.
        if (descriptor.Action == BannerAction.Retry)
        {
            var retry = new Button { Content = "Retry" };
            AutomationProperties.SetAutomationId(retry, "RetryButton");
            retry.Click += (_, _) =>
            {
                if (RetryCommand is { } command && command.CanExecute(null))
                    command.Execute(null);
            };
            bar.ActionButton = retry;
        }
        return bar;
    }

    /// Parses the message with <see cref="MarkdownProjection"/>. When the parse leads with
    /// a heading, the first rendered element is set to 14 points. The panel is rebuilt when
    /// its theme changes, because the rendering depends on the theme.
    static StackPanel MarkdownMessage(string markdown)
    {
        var panel = new StackPanel { Spacing = 6, Margin = new Thickness(0, 12, 0, 14) };
        AutomationProperties.SetAutomationId(panel, "BannerMarkdownMessage");
        // The heading check runs once here, and theme rebuilds reuse this flag rather than parsing
        // again.
        var leadsWithHeading = MarkdownProjection.Parse(markdown) is { Count: >= 1 } blocks
                               && blocks[0] is MarkdownHeading;

        void Rebuild()
        {
            // Clearing first keeps a theme change from appending a second copy of the rendered
            // elements.
            panel.Children.Clear();
            var elements = MarkdownRenderer.Render(markdown, panel.ActualTheme);
            // The size is applied only if the first rendered element is a RichTextBlock; otherwise
            // the heading keeps the renderer's size.
            if (leadsWithHeading && elements.Count >= 1 && elements[0] is RichTextBlock lead)
                lead.FontSize = 14;
            foreach (var element in elements) panel.Children.Add(element);
        }

        Rebuild();
        panel.ActualThemeChanged += (_, _) => Rebuild();
        return panel;
    }

    static Border NeutralRow(string message)
    {
        // Colors and fonts come from styles in the application resources, while the border,
        // corners and padding are fixed here.
        var row = new Border
        {
            Style = (Microsoft.UI.Xaml.Style)Application.Current.Resources["NeutralBannerRowStyle"],
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(14, 10, 14, 10),
        };
        var panel = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
        panel.Children.Add(new FontIcon
        {
            FontFamily = (FontFamily)Application.Current.Resources["SymbolThemeFontFamily"],
            FontSize = 15,
            Glyph = "\uE711",
            Style = (Microsoft.UI.Xaml.Style)Application.Current.Resources["NeutralBannerIconStyle"],
        });
        panel.Children.Add(new TextBlock
        {
            Text = message,
            Style = (Microsoft.UI.Xaml.Style)Application.Current.Resources["NeutralBannerTextStyle"],
            VerticalAlignment = VerticalAlignment.Center
        });
        row.Child = panel;
        AutomationProperties.SetAutomationId(row, "BannerNeutralRow");
        return row;
    }
}
