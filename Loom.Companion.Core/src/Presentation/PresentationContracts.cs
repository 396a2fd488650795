/*
 * Declares the enums a view layer can use for step glyphs, banner severity and actions, tool
 * status, plan lifecycle, permission outcomes, pinned actions, interaction messages and transcript
 * item kinds. Each enum is int-backed with no explicit values, so its first member is its default
 * value.
 */
using Loom.Companion.Core.Protocol.Generated;

namespace Loom.Companion.Core.Presentation;

public enum StepGlyph
{
    Check,
    ProgressRing,
    Ring,
    Dash
}

public enum BannerSeverity
{
    Error,
    Informational,
    Neutral
}

public enum BannerAction
{
    None,
    Retry
}

public enum ToolStatusKind
{
    Running,
    Done,
    Stopped,
    Error,
    Stopping
}

public enum ToolStatusTone
{
    Running,
    Neutral
}

public enum PlanLifecycle
{
    Working,
    Waiting,
    Stopped,
    Completed
}

public enum PermissionOutcome
{
    Pending,
    Allowed,
    Denied,
    Stopped
}

public enum PinnedAction
{
    Stop,
    KeepWorking
}

public enum InteractionMessage
{
    StoppedByUser,
    WaitingOne,
    WaitingMany,
    WaitingHelp,
    KeepWorking,
    ActionBlockedByError
}

public enum TranscriptItemKind
{
    UserMessage,
    Narration,
    Summary,
    PlanCard,
    WorkingLog,
    Banner,
    Permission,
    Unknown
}
