using Loom.Companion.Core.Transcript;
using Loom.Companion.Core.Presentation;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace Loom.Companion.Controls;

public sealed partial class PlanCard : UserControl
{
    private PlanCardState? _plan;

    public PlanCard()
    {
        InitializeComponent();
        // Attaching on Loaded as well covers a card unloaded and loaded again with the same plan.
        DataContextChanged += (_, _) => Attach(DataContext as PlanCardState);
        Loaded += (_, _) => Attach(DataContext as PlanCardState);
        Unloaded += (_, _) => Detach();
    }

    public event EventHandler<PermissionAnswerEventArgs>? PermissionAnswerRequested;

    private void Attach(PlanCardState? plan)
    {
        // Rebinding the same plan would otherwise detach and re-attach the handler for no change.
        if (_plan == plan) return;
        Detach();
        _plan = plan;
        if (_plan is not null) _plan.PropertyChanged += OnPlanChanged;
        Refresh();
    }

    private void Detach()
    {
        // _plan is cleared after unloading, so if the same DataContext comes back, Attach
        // subscribes again.
        if (_plan is not null) _plan.PropertyChanged -= OnPlanChanged;
        _plan = null;
    }

    private void OnPlanChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => Refresh();

    private void OnPermissionAnswerRequested(object? sender, PermissionAnswerEventArgs e) =>
        PermissionAnswerRequested?.Invoke(this, e);

    private void OnCompletedStepToggleClicked(object sender, RoutedEventArgs e)
    {
        // Every step row routes here; the step is found through the button's DataContext, not
        // through sender identity.
        if (sender is Button { DataContext: PlanStepState step })
        {
            step.ToggleDetails();
        }
    }

    private void Refresh()
    {
        if (_plan is null) return;
        var descriptor = TranscriptPresenter.Describe(_plan);
        // Only one root is ever visible, the active card or the completed expander; the checkmark
        // and stopped glyph likewise exclude each other.
        ActiveRoot.Visibility = descriptor.Collapsed ? Visibility.Collapsed : Visibility.Visible;
        CompletedRoot.Visibility = descriptor.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        ActiveHeader.Text = descriptor.Header;
        CollapsedSummary.Text = descriptor.Header;
        CompletedGlyph.Visibility = descriptor.ShowCheckmark ? Visibility.Visible : Visibility.Collapsed;
        StoppedGlyph.Visibility = descriptor.ShowCheckmark ? Visibility.Collapsed : Visibility.Visible;
    }
}
