namespace Loom.Companion.Core.Presentation;

/// <summary>Permission target for a card: the tool call (CallId) behind an Approve-style decision.</summary>
public sealed record ToolCallTarget(string CallId) : PermissionTarget;
