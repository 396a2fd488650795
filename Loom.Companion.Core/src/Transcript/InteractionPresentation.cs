/*
 * Combines the latest state string passed to ApplyState with at most one locally started action,
 * so a view can show an activity, an availability and a start time. BeginAction records the
 * pending action under a new id and stamps the start time. FailAction, ApplyNotice,
 * RetirePendingAction and Reset end it, and ApplyState clears it once the reported state has moved
 * on. Changed fires after each successful BeginAction, each ApplyState and each ended action.
 */
namespace Loom.Companion.Core.Transcript;

public sealed class InteractionPresentation
{
    private readonly Func<DateTimeOffset> _now;
    private string? _state;
    private int _pendingToolCount;
    private bool _canKeepWorking;
    private bool _userStopRequested;
    private PendingAction? _pending;
    private DateTimeOffset? _startedAt;
    /// <summary>
    /// Reset leaves this counter alone, so ids keep increasing and a late FailAction for an older
    /// action can never match a newer one.
    /// </summary>
    private long _lastOperationId;

    public InteractionPresentation(Func<DateTimeOffset>? now = null)
    {
        _now = now ?? (() => DateTimeOffset.Now);
    }

    public event Action? Changed;
    public string? State => _state;
    public InteractionAvailability? Availability =>
        _state is null
            ? null
            : InteractionAvailability.FromState(_state, _canKeepWorking && _pending is null);

    public int PendingToolCount => _pendingToolCount;
    public bool CanKeepWorking => _canKeepWorking;
    public bool UserStopRequested => _userStopRequested;
    public DateTimeOffset? StartedAt => _startedAt;

    public ProgressActivity Activity
    {
        get
        {
            if (_pending is { } pending)
            {
                // A pending action shows as Working whatever the reported state, except a
                // keep-working request made while stopping, which stays Stopping.
                return pending.Kind == StartAction.KeepWorking && _state == "stopping"
                    ? ProgressActivity.Stopping
                    : ProgressActivity.Working;
            }

            return _state switch
            {
                "streaming" or "awaiting_tool_result" => ProgressActivity.Working,
                "awaiting_approval" => ProgressActivity.AwaitingApproval,
                "awaiting_screenshot" => ProgressActivity.AwaitingScreenshot,
                "stopping" => ProgressActivity.Stopping,
                "awaiting_user_input" or "idle" or "error" or null => ProgressActivity.None,
                _ => ProgressActivity.Unknown
            };
        }
    }

    public long? BeginAction(StartAction kind)
    {
        if (_pending is not null)
        {
            // Only one action may be outstanding, so a second call returns null and does not raise
            // Changed.
            return null;
        }

        _pending = new PendingAction(++_lastOperationId, kind);
        _startedAt = _now();
        Changed?.Invoke();
        return _lastOperationId;
    }

    public void FailAction(long operationId)
    {
        // Only the current id ends the action, so a failure for an earlier action is ignored.
        if (_pending?.Id == operationId)
        {
            EndPendingAction();
        }
    }

    public void ApplyState(
        string state,
        int pendingToolCount = 0,
        bool canKeepWorking = false,
        bool userStopRequested = false)
    {
        _state = state;
        var stopping = state == "stopping";
        // Counts and flags only count while stopping, and keep-working also needs a user stop:
        // ApplyState("stopping", 2, true, false) gives count 2 but both flags false.
        _pendingToolCount = stopping ? pendingToolCount : 0;
        _userStopRequested = stopping && userStopRequested;
        _canKeepWorking = _userStopRequested && canKeepWorking;

        switch (state)
        {
            case "streaming" or "awaiting_tool_result":
                _pending = null;
                // Keeps the first start time across repeated streaming updates.
                _startedAt ??= _now();
                break;
            case "idle" or "awaiting_user_input" or "error":
                _pending = null;
                _startedAt = null;
                break;
            case "stopping":
                // While stopping, a pending keep-working request survives only if keep-working is
                // still allowed; any other kind is dropped.
                if (_pending is { } pending && (pending.Kind != StartAction.KeepWorking || !_canKeepWorking))
                {
                    _pending = null;
                }

                if (_pending is null)
                {
                    _startedAt = null;
                }
                break;
            default:
                if (_pending is null)
                {
                    _startedAt = null;
                }
                break;
        }

        Changed?.Invoke();
    }

    public void ApplyNotice(string? reason)
    {
        // A failed capture ends only a screenshot action.
        if (reason is "busy" or "stale" || (reason == "capture_failed" && _pending?.Kind == StartAction.Screenshot))
        {
            EndPendingAction();
        }
    }

    public void RetirePendingAction()
    {
        EndPendingAction();
    }

    public void Reset()
    {
        _state = null;
        _pendingToolCount = 0;
        _canKeepWorking = false;
        _userStopRequested = false;
        EndPendingAction();
    }

    private void EndPendingAction()
    {
        _pending = null;
        // The timer keeps running if the turn is still in progress.
        if (_state is not ("streaming" or "awaiting_tool_result"))
        {
            _startedAt = null;
        }

        Changed?.Invoke();
    }

    private readonly record struct PendingAction(long Id, StartAction Kind);
}
