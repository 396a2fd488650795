namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Everything a Banner needs to draw itself, expressed in primitives rather than m:
/// Message is the already-computed "icon + line"; Action, when set, is (label, whatever
/// lambda the consumer captured) — the dock has m.Agent and the actual handlers, Banner just
/// needs to render a button and fire the callback.
/// </summary>
public sealed record BannerDescriptor(
    BannerSeverity Severity,
    bool IsClosable,
    BannerAction Action,
    string Message,
    bool IsMarkdown = false);
