namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Everything a WorkingLog card needs to draw itself, expressed in primitives rather than m:
/// CardStyler resolves Title (done / live label; fold-suppression happens upstream) and Expanded
/// (IsCompleteChronoGroup ? m.WorkingLogExpandedIds : m.CollapsedStep) there. The card still lays
/// its children out itself — entries are heterogeneous, so it surveys them with
/// CompanionLayout.EntryGlyph/EntryDotColor/EntrySummary rather than a per-entry descriptor.
/// </summary>
public sealed record WorkingLogDescriptor(string Title, bool Expanded);
