using System.Drawing;
using System.Globalization;

namespace Loom.Companion.Core.Persistence;

/// <summary>
/// The pure value rule of restored window bounds: the outer device rectangle a window had
/// when it was last closed in the normal state, plus a signature of the display layout it
/// was measured against. A record restores only when the presenter is in its normal state,
/// the signature matches, and the rectangle still intersects one of the current monitors'
/// work areas.
/// </summary>
public readonly record struct WindowBoundsRecord(Rectangle Bounds, string LayoutSignature)
{
    /// <summary>The key the encoded record is stored under.</summary>
    public const string StorageKey = "LoomActualBounds_MainWindow";

    /// <summary>The fixed format prefix of <see cref="Encode"/>'s string.</summary>
    private const string Version = "1";

    /// <summary>The outer device rectangle the window occupied when it was last closed.</summary>
    public Rectangle Bounds { get; init; } = Bounds;

    /// <summary>The display-layout signature captured with <see cref="Bounds"/>.</summary>
    public string LayoutSignature { get; init; } = LayoutSignature;

    /// <summary>
    /// An order-independent signature of a set of monitors: each monitor's bounds and work
    /// area joined with <c>':'</c>, the entries sorted ordinally and joined with <c>';'</c> —
    /// enumeration order is not stable across restarts, while identical geometry must always
    /// produce identical text.
    /// </summary>
    public static string BuildLayoutSignature(IEnumerable<MonitorGeometry> monitors)
    {
        ArgumentNullException.ThrowIfNull(monitors);
        // Sorting the entries ordinally makes two monitors listed in either order give the same
        // text, e.g. "0,0,1920,1080:0,0,1920,1040;1920,0,1280,1024:1920,0,1280,984".
        return string.Join(";", monitors.Select(Describe).OrderBy(entry => entry, StringComparer.Ordinal));
    }

    /// <summary>Captures a record from the presenter's bounds and the current monitor set.</summary>
    public static WindowBoundsRecord Capture(Rectangle bounds, IEnumerable<MonitorGeometry> monitors)
    {
        return new WindowBoundsRecord(bounds, BuildLayoutSignature(monitors));
    }

    /// <summary>
    /// The persisted string form: <c>"1|x,y,width,height|{signature}"</c>, the signature last
    /// because it contains ',' characters itself. Lives under <see cref="StorageKey"/> in the
    /// durable state map.
    /// </summary>
    public string Encode()
    {
        return string.Join(
            '|',
            Version,
            string.Create(CultureInfo.InvariantCulture, $"{Bounds.X},{Bounds.Y},{Bounds.Width},{Bounds.Height}"),
            LayoutSignature);
    }

    /// <summary>
    /// Parses <see cref="Encode"/>'s format. Any malformation — wrong field count, unknown
    /// version, non-integer text, a non-positive width or height, or an empty signature —
    /// is <b>recoverable</b>: the result is <see langword="false"/> rather than a failure.
    /// </summary>
    public static bool TryParse(string encoded, out WindowBoundsRecord record)
    {
        record = default;
        if (string.IsNullOrWhiteSpace(encoded))
        {
            return false;
        }

        // A count of 3 keeps any '|' inside the signature in the last part, so only the first two
        // separators split.
        var parts = encoded.Split('|', 3);
        // An empty signature is rejected here, so a parsed record never carries an empty
        // signature.
        if (parts.Length != 3 || parts[0] != Version || string.IsNullOrEmpty(parts[2]))
        {
            return false;
        }

        var numbers = parts[1].Split(',');
        if (numbers.Length != 4)
        {
            return false;
        }

        var values = new int[4];
        for (var index = 0; index < numbers.Length; index++)
        {
            // Only a leading sign is allowed; negative x and y are valid for monitors left of or
            // above the primary.
            if (!int.TryParse(numbers[index], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var value))
            {
                return false;
            }

            values[index] = value;
        }

        // Width and height must be positive, while x and y may be any integer.
        if (values[2] <= 0 || values[3] <= 0)
        {
            return false;
        }

        record = new WindowBoundsRecord(new Rectangle(values[0], values[1], values[2], values[3]), parts[2]);
        return true;
    }

    /// <summary>
    /// The pure restore decision, testable without hardware: a record applies when the
    /// caller's presenter is in its normal state, the record's size is positive, the
    /// signature matches the current layout, some monitor's work area intersects the
    /// rectangle, and the rectangle differs from the window's current bounds.
    /// </summary>
    public static bool ShouldApply(
        WindowBoundsRecord record,
        IEnumerable<MonitorGeometry> monitors,
        Rectangle currentBounds,
        bool presenterIsNormal)
    {
        ArgumentNullException.ThrowIfNull(monitors);
        if (!presenterIsNormal || record.Bounds.Width <= 0 || record.Bounds.Height <= 0)
        {
            return false;
        }

        // The sequence is materialized once because it is enumerated twice, for the signature and
        // the intersection test.
        var monitorList = monitors as IReadOnlyCollection<MonitorGeometry> ?? [.. monitors];
        if (!string.Equals(record.LayoutSignature, BuildLayoutSignature(monitorList), StringComparison.Ordinal))
        {
            return false;
        }

        // A rectangle equal to the current bounds returns false, so a restore that would not move
        // the window is skipped.
        return monitorList.Any(monitor => monitor.WorkArea.IntersectsWith(record.Bounds))
            && record.Bounds != currentBounds;
    }

    private static string Describe(MonitorGeometry monitor)
    {
        return string.Create(
            CultureInfo.InvariantCulture,
            $"{monitor.Bounds.X},{monitor.Bounds.Y},{monitor.Bounds.Width},{monitor.Bounds.Height}" +
            $":{monitor.WorkArea.X},{monitor.WorkArea.Y},{monitor.WorkArea.Width},{monitor.WorkArea.Height}");
    }
}
