using System.Drawing;

namespace Loom.Companion.Core.Persistence;

/// <summary>One display monitor's two rectangles, in device space.</summary>
public readonly record struct MonitorGeometry(Rectangle Bounds, Rectangle WorkArea)
{
    /// <summary>The monitor's full rectangle.</summary>
    public Rectangle Bounds { get; init; } = Bounds;

    /// <summary>The monitor's work area — the rectangle a window may usefully occupy.</summary>
    public Rectangle WorkArea { get; init; } = WorkArea;
}
