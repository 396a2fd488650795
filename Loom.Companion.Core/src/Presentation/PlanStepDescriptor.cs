namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Everything a PlanStepRow needs to draw its glyph + Blocked badge, expressed in primitives rather
/// than m: CardStyler precomputes the glyph from the step's own (effective) status and the badge
/// from whether that status says "blocked" upstream; the row just renders them.
/// </summary>
public sealed record PlanStepDescriptor(StepGlyph Glyph, bool Expanded, bool ShowBlockedBadge);
