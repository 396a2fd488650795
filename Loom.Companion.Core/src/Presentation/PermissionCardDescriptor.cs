using Loom.Companion.Core.Permissions;

namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Everything a PermissionCard needs to draw itself, expressed in primitives rather than m:
/// CardStyler resolves the accent color and outcome label upstream from m.GrantLog /
/// m.SuppressedPermissionTarget — the card never sees Companion directly.
///
/// Visual states:
///   Awaiting  — IsAsking, OutcomeLabel null: accent emphasizing, Yes / No buttons.
///   Granted   — OutcomeLabel "✓ Approved" (green).
///   Denied    — OutcomeLabel "✕ Denied" (coral).
///   Suppressed — OutcomeLabel "⃠ Auto-denied" (gray): the call auto-denied before the user could
///                 weigh in (being-typed-over or a superseding answer — Companion's
///                 suppressedPermissionTarget); the card resolves automatically regardless of the
///                 `asking` visual logic, but still collapses to its outcome line.
/// </summary>
public sealed record PermissionCardDescriptor(
    string Title,
    PermissionPrompt Prompt,
    string ToolName,
    string Explanation,
    string Code,
    bool IsAsking,
    string? OutcomeLabel,
    PermissionTarget Target)
{
    /// <summary>
    /// True once the user has decided (Approved/Denied) OR the call was auto-denied before they could
    /// (see the class doc's Suppressed state); false while still awaiting their answer.
    /// </summary>
    public bool IsResolved => OutcomeLabel is not null;
}
