/*
 * Shows one permission request as a card that can answer it and collapse to a summary once
 * resolved. Setting Request, or loading the card, subscribes to the request's change notifications
 * if it has them, then calls Render. Render asks TranscriptPresenter.DescribePermission for a
 * descriptor and fills the controls from it. A grant button calls Answer, which sends the answer
 * through AnswerCommand when one is bound and otherwise raises AnswerRequested.
 */
using System;
using System.ComponentModel;
using Loom.Companion.Core.Permissions;
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Transcript;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace Loom.Companion.Controls;

public sealed partial class PermissionCard : UserControl
{
    /// <summary>
    /// Handed to GrantButtons.Render with the prompt when the action buttons are rebuilt.
    /// </summary>
    public const string GrantAutomationPrefix = "Grant_";
    /// <summary>
    /// Disclosure glyphs: down while the body is collapsed, up while it is expanded, chosen in
    /// ApplyDisclosure.
    /// </summary>
    private const string ChevronDown = "\uE70D";
    private const string ChevronUp = "\uE70E";
    /// <summary>
    /// Request currently subscribed to, kept so Observe can unsubscribe it before switching; stays
    /// null for requests without change notification.
    /// </summary>
    private INotifyPropertyChanged? _observed;
    /// <summary>
    /// Descriptor from the last Render, which Answer reads for IsAsking and Target.
    /// </summary>
    private PermissionCardDescriptor? _descriptor;
    /// <summary>
    /// Target of the request last shown, so Render can tell a new request from an update to the
    /// same one.
    /// </summary>
    private PermissionTarget? _shownTarget;
    private bool _wasResolved;
    /// <summary>
    /// Starts expanded so an asking card shows its details.
    /// </summary>
    private bool _expanded = true;

    public static readonly DependencyProperty RequestProperty = DependencyProperty.Register(
        nameof(Request), typeof(object), typeof(PermissionCard), new PropertyMetadata(null, OnRequestChanged));

    public static readonly DependencyProperty AnswerCommandProperty = DependencyProperty.Register(
        nameof(AnswerCommand), typeof(System.Windows.Input.ICommand), typeof(PermissionCard), new PropertyMetadata(null));

    public PermissionCard()
    {
        InitializeComponent();
        // Unloaded drops the subscription, so Loaded subscribes again and re-renders to catch
        // changes made while unloaded.
        Loaded += (_, _) => { ApplyAccentHeader(); Observe(Request); Render(); };
        Unloaded += (_, _) => Observe(null);
        ActualThemeChanged += (_, _) => ApplyAccentHeader();
    }

    public event EventHandler<PermissionAnswerEventArgs>? AnswerRequested;

    public System.Windows.Input.ICommand? AnswerCommand
    {
        get => (System.Windows.Input.ICommand?)GetValue(AnswerCommandProperty);
        set => SetValue(AnswerCommandProperty, value);
    }

    public object? Request
    {
        get => GetValue(RequestProperty);
        set => SetValue(RequestProperty, value);
    }

    /// <summary>
    /// Subscribes to the new value before rendering it.
    /// </summary>
    private static void OnRequestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var card = (PermissionCard)d;
        card.Observe(e.NewValue);
        card.Render();
    }

    private void Observe(object? request)
    {
        // Unsubscribing first keeps an old request from still re-rendering this card.
        if (_observed is not null) _observed.PropertyChanged -= OnRequestPropertyChanged;
        _observed = request as INotifyPropertyChanged;
        if (_observed is not null) _observed.PropertyChanged += OnRequestPropertyChanged;
    }

    private void OnRequestPropertyChanged(object? sender, PropertyChangedEventArgs e) => Render();

    private void OnDisclosureClicked(object sender, RoutedEventArgs e)
    {
        _expanded = !_expanded;
        ApplyDisclosure();
    }

    private void Answer(GrantAnswer answer)
    {
        var descriptor = _descriptor;
        // Ignored once the request is no longer asking or no descriptor was produced, such as a
        // late click after resolution.
        if (descriptor is null || !descriptor.IsAsking) return;
        var value = new PermissionAnswer(descriptor.Target, answer);
        var command = AnswerCommand;
        // A bound command takes precedence; if its CanExecute refuses, neither the command nor the
        // event runs.
        if (command is not null)
        {
            if (command.CanExecute(value)) command.Execute(value);
        }
        else
        {
            AnswerRequested?.Invoke(this, new PermissionAnswerEventArgs(value));
        }
    }

    private void ApplyAccentHeader()
    {
        var color = new Windows.UI.ViewManagement.UISettings().GetColorValue(
            Windows.UI.ViewManagement.UIColorType.Accent);
        // Alpha 34 of 255 gives about a 13% tint of the accent colour.
        HeaderBar.Background = new Microsoft.UI.Xaml.Media.SolidColorBrush(
            Windows.UI.Color.FromArgb(34, color.R, color.G, color.B));
    }

    private void Render()
    {
        var d = TranscriptPresenter.DescribePermission(Request);
        _descriptor = d;
        // On a null descriptor the controls keep their previous content, while _descriptor becomes
        // null so Answer does nothing.
        if (d is null) return;
        TitleText.Text = d.Title;
        DescriptionText.Text = d.Prompt.Description ?? "";
        DescriptionText.Visibility = Show(d.Prompt.Description is not null);
        ExplanationText.Text = d.Explanation ?? "";
        ExplanationText.Visibility = Show(d.Explanation is not null);
        Code.Label = d.ToolName;
        Code.CodeLanguage = "python";
        Code.Code = d.Code ?? "";
        Code.Visibility = Show(d.Code is not null);
        GrantButtons.Render(Actions, d.Prompt, GrantAutomationPrefix, Answer);
        Actions.Visibility = Show(d.IsAsking);
        OutcomeLabel.Text = d.OutcomeLabel ?? "";
        OutcomeLabel.Visibility = Show(d.IsResolved);
        DisclosureButton.Visibility = Show(d.IsResolved);
        // A new target starts expanded if asking, collapsed if already resolved. The same target
        // becoming resolved collapses once. After that, neither branch runs, so the user's toggles
        // persist.
        if (!Equals(d.Target, _shownTarget))
        {
            _shownTarget = d.Target;
            _expanded = !d.IsResolved;
        }
        else if (d.IsResolved && !_wasResolved)
        {
            _expanded = false;
        }
        // An unresolved request is always expanded, so its answer buttons cannot be hidden.
        _expanded |= !d.IsResolved;
        _wasResolved = d.IsResolved;
        ApplyDisclosure();
    }

    private void ApplyDisclosure()
    {
        Body.Visibility = Show(_expanded);
        DisclosureGlyph.Glyph = _expanded ? ChevronUp : ChevronDown;
        AutomationProperties.SetName(DisclosureButton,
            _expanded ? UserMessages.Current.HidePermissionDetails : UserMessages.Current.ShowPermissionDetails);
    }

    private static Visibility Show(bool visible) => visible ? Visibility.Visible : Visibility.Collapsed;
}

public sealed class PermissionAnswerEventArgs : EventArgs
{
    public PermissionAnswerEventArgs(PermissionAnswer answer) { Answer = answer; }
    public PermissionAnswer Answer { get; }
}
