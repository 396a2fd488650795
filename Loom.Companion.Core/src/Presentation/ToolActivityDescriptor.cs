namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Pure presentation model for a tool call.
/// </summary>
/// <param name="Name">Label rendered in the card title.</param>
/// <param name="Status">Doing-tense verb rendered next to the title; empty means omit.</param>
/// <param name="Tone">Status tone of the activity.</param>
/// <param name="ResultAsOutputBlock">When true, the Status should be rendered as a fenced output
/// block instead of folded into the title row.</param>
public sealed record ToolActivityDescriptor(string Name, string Status, ToolStatusTone Tone, bool ResultAsOutputBlock = false);

/// <summary>
/// Per-group card header: a thread can have many tools in flight and the card surfaces them
/// under one header.
/// </summary>
public sealed record ToolActivityGroupDescriptor(string Header, string Status, ToolStatusTone Tone, bool IsSingle);

/// <summary>
/// Inline pin-row content above the timeline: progress text, spinner and progress bar flags,
/// pause state, start time, optional help text, pinned action and blocking reason.
/// </summary>
public sealed record ProgressDescriptor(string Text, bool ShowSpinner, bool ShowProgressBar, bool IsPaused, DateTimeOffset? StartedAt, string? Help = null, PinnedAction Action = PinnedAction.Stop, string? BlockedReason = null);
