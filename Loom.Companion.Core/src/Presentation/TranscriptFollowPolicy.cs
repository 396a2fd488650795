namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Stick-to-bottom + jump-pill state machine for the transcript scroller. Only USER input (scroll
/// wheel / scrollbar) touches IsPinned; our own auto-follow animations are ignored. A jump-initiated
/// animation's intermediate viewport changes are ignored too (isIntermediate) —
/// otherwise yanking the viewport to a resolved card's position would read as "scrolled away" midway.
/// Pure logic; the dock owns the wiring and the animation.
/// </summary>
public sealed class TranscriptFollowPolicy
{
    public const double PinTolerance = 1.0;

    public bool IsPinned { get; private set; } = true;

    private bool _followInFlight;

    public void HandleViewChanged(double verticalOffset, double scrollableHeight, bool isIntermediate)
    {
        // Within PinTolerance of the bottom always re-pins, even mid-animation, so a follow that
        // lands keeps the pin.
        if (verticalOffset >= scrollableHeight - PinTolerance) IsPinned = true;
        else if (!isIntermediate && !_followInFlight) IsPinned = false;
        // A settled change ends any in-flight follow.
        if (!isIntermediate) _followInFlight = false;
    }

    public bool ShouldFollowOnGrowth() => IsPinned;

    public void BeginFollow() => _followInFlight = true;

    /// <summary>A user scroll cancels any animation we started; policy verdict stands.</summary>
    public void CancelFollow() => _followInFlight = false;

    public void HandleJumpRequested() => IsPinned = true;
}
