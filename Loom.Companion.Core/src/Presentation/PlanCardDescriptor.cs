namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Everything a PlanCard needs to draw its header row + chrome, expressed in primitives rather
/// than m: CardStyler precomputes Lifecycle (dominant state) and Header
/// (complete = Plan(true), in-progress = Plan(false)) upstream; the card just renders the
/// accent stripe/bg, the title row, and the many-step collapsed affordance. Distinct from
/// CardDescriptor.Step (the IN-PROGRESS checklist) — this is the plan ARTIFACT at its own level.
/// </summary>
public sealed record PlanCardDescriptor(
    PlanLifecycle Lifecycle,
    string Header,
    bool Collapsed,
    bool ShowCheckmark);
