/*
 * Holds bindable view state for a transcript screen: a plan card with its steps, a header, small
 * records for phase, sign-in, device-code and attachment details, and a mapping from a session
 * state string to which controls are enabled. PlanCardState listens both to its Steps collection
 * and to each step it holds, so the derived CompletedStepCount and ActiveStep are announced again
 * whenever steps are added or removed or a step's Status changes.
 * InteractionAvailability.FromState is a pure lookup with no shared state.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Loom.Companion.Core.Transcript;

public sealed class PlanCardState : BindableObject
{
    private bool _isFinished;
    private bool _isWaiting;

    public PlanCardState()
    {
        // Steps starts empty, so every step reaches OnStepsChanged and gets its PropertyChanged
        // hook there.
        Steps.CollectionChanged += OnStepsChanged;
    }

    public ObservableCollection<PlanStepState> Steps { get; } = [];

    public bool IsFinished
    {
        get => _isFinished;
        set => SetField(ref _isFinished, value);
    }

    public bool IsWaiting
    {
        get => _isWaiting;
        set => SetField(ref _isWaiting, value);
    }

    /// <summary>
    /// Recounted on each read by scanning Steps, matching the exact string "completed"; statuses
    /// completed, in_progress, completed give 2.
    /// </summary>
    public int CompletedStepCount => Steps.Count(step => step.Status == "completed");

    /// <summary>
    /// Yields the Index property of the first "in_progress" step, not its position in Steps, or
    /// null when no step is in progress.
    /// </summary>
    public int? ActiveStep => Steps.FirstOrDefault(step => step.Status == "in_progress")?.Index;

    private void OnStepsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // A Replace event fills both OldItems and NewItems, so the removed step is unhooked and
        // its replacement hooked.
        foreach (var step in e.OldItems?.OfType<PlanStepState>() ?? [])
        {
            step.PropertyChanged -= OnStepChanged;
        }

        foreach (var step in e.NewItems?.OfType<PlanStepState>() ?? [])
        {
            step.PropertyChanged += OnStepChanged;
        }

        // CompletedStepCount and ActiveStep are raised here and in OnStepChanged, so bindings to
        // either are told when steps or their statuses change.
        RaisePropertyChanged(nameof(CompletedStepCount));
        RaisePropertyChanged(nameof(ActiveStep));
    }

    private void OnStepChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only Status feeds the derived values, so other step property changes raise nothing.
        if (e.PropertyName == nameof(PlanStepState.Status))
        {
            RaisePropertyChanged(nameof(CompletedStepCount));
            RaisePropertyChanged(nameof(ActiveStep));
        }
    }
}

public sealed record PhaseContext(string Phase, int? Step, int StepCount);

public sealed record AuthPresentation(string State, string Reason, string Message);

public sealed record DeviceCodePresentation(
    string UserCode,
    string VerificationUri,
    int ExpiresIn,
    bool BrowserOpened);

public sealed record InteractionAvailability(
    bool ComposerEnabled,
    bool StopEnabled,
    bool CaptureRequested,
    bool ApproveEnabled,
    bool EscapeStops,
    bool NewChatEnabled = true,
    bool KeepWorkingEnabled = false)
{
    /// <summary>
    /// canKeepWorking only matters for "stopping", where every control is off except possibly
    /// KeepWorkingEnabled; an unknown state enables only Stop, and NewChatEnabled keeps its default
    /// of true.
    /// </summary>
    public static InteractionAvailability FromState(string state, bool canKeepWorking = false) =>
        state switch
        {
            "idle" or "awaiting_user_input" or "error" => new(
                true,
                false,
                false,
                false,
                false,
                NewChatEnabled: true),
            "streaming" or "awaiting_tool_result" => new(
                false,
                true,
                false,
                false,
                true,
                NewChatEnabled: true),
            "awaiting_screenshot" => new(
                false,
                true,
                true,
                false,
                false,
                NewChatEnabled: true),
            "awaiting_approval" => new(
                false,
                true,
                false,
                true,
                false,
                NewChatEnabled: true),
            "stopping" => new(
                false,
                false,
                false,
                false,
                false,
                NewChatEnabled: false,
                KeepWorkingEnabled: canKeepWorking),
            _ => new(false, true, false, false, false)
        };
}

public sealed record StagedAttachment(
    string RequestId,
    string Kind,
    string MediaType,
    int Width,
    int Height,
    string Data);

public sealed class HeaderState : BindableObject
{
    /// <summary>
    /// Both fields read as null until a value is assigned, despite the non-nullable type.
    /// </summary>
    private string _accountLabel = null!;
    private string _balanceDisplay = null!;

    public string AccountLabel
    {
        get => _accountLabel;
        set => SetField(ref _accountLabel, value);
    }

    public string BalanceDisplay
    {
        get => _balanceDisplay;
        set => SetField(ref _balanceDisplay, value);
    }
}
