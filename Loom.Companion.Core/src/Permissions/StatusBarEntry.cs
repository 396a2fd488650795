namespace Loom.Companion.Core.Permissions;

/// <summary>
/// A permission group that carries a glyph for the session status bar.
/// </summary>
/// <param name="Group">The parsed group.</param>
/// <param name="Glyph">The glyph from the group's status_bar table.</param>
public sealed record StatusBarEntry(PermissionGroup Group, string Glyph);
