namespace Loom.Companion.Controls;

/// <summary>One status-bar chip: its automation id, glyph, label and the
/// tooltip that restates its meaning in full.</summary>
public sealed record StatusBarChipItem(string AutomationId, string Glyph, string Text, string Tooltip);
