using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Loom.Companion.Core.Permissions;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Core.Presentation;

/// <summary>Classifies a transcript item for rendering. One branch for each block kind.</summary>
public static class TranscriptPresenter
{
    public static TranscriptItemKind KindOf(TranscriptItem item) => item switch
    {
        UserMessageItem                            => TranscriptItemKind.UserMessage,
        AssistantContentItem { IsSummary: true }   => TranscriptItemKind.Summary,
        AssistantContentItem                       => TranscriptItemKind.Narration,
        PlanCardItem                               => TranscriptItemKind.PlanCard,
        WorkingLogItem                             => TranscriptItemKind.WorkingLog,
        BannerItem                                 => TranscriptItemKind.Banner,
        ApprovalItem or ScreenshotRequestItem       => TranscriptItemKind.Permission,
        _                                          => TranscriptItemKind.Unknown,
    };

    /// <summary>Presents a call that stands on its own, outside a group.</summary>
    public static ToolActivityDescriptor Describe(ToolActivity tool)
        => new(tool.Name, UserMessages.Current.ToolStatus(StatusOf(tool)),
               ToneOf(StatusOf(tool)), tool.IsExecutionTool);

    /// <summary>Presents a run of calls to one tool. The roll-up prefers stopping, then running, then
    /// stopped; the run counts as an error only when every call failed.</summary>
    public static ToolActivityGroupDescriptor Describe(ToolActivityGroup group)
    {
        var statuses = group.Calls.Select(StatusOf).ToList();
        // Checks run in priority order, so one stopping call makes the whole run read as stopping,
        // even if the others are done or failed.
        ToolStatusKind rollup =
            statuses.Contains(ToolStatusKind.Stopping)                      ? ToolStatusKind.Stopping :
            statuses.Contains(ToolStatusKind.Running)                       ? ToolStatusKind.Running  :
            statuses.Contains(ToolStatusKind.Stopped)                       ? ToolStatusKind.Stopped  :
            statuses.All(kind => kind is ToolStatusKind.Error)              ? ToolStatusKind.Error    : ToolStatusKind.Done;

        int uses = group.Calls.Count;
        UserMessages messages = UserMessages.Current;
        // A run of exactly one call is flagged, so the view can render it the way it renders a
        // lone call.
        return new ToolActivityGroupDescriptor(messages.ToolGroupHeader(group.Name, uses),
                                               messages.ToolStatus(rollup), ToneOf(rollup), uses == 1);
    }

    private static ToolStatusKind StatusOf(ToolActivity tool) => tool switch
    {
        { IsError: false }                                          => ToolStatusKind.Done,
        { IsError: true }                                           => ToolStatusKind.Error,
        { Termination: not ToolTermination.None }                    => ToolStatusKind.Stopped,
        { Stopping: true }                                          => ToolStatusKind.Stopping,
        _                                                            => ToolStatusKind.Running,
    };

    private static ToolStatusTone ToneOf(ToolStatusKind kind)
        => kind is ToolStatusKind.Running or ToolStatusKind.Stopping
               ? ToolStatusTone.Running : ToolStatusTone.Neutral;

    /// <summary>Decides which permission card, if any, an inline item renders. The single point that
    /// names both permission item kinds, so the transcript view asks about neither of them directly.</summary>
    public static PermissionCardDescriptor? DescribePermission(object? item) => item switch
    {
        ApprovalItem approval                        => Describe(approval),
        ScreenshotRequestItem request                => Describe(request),
        _                                             => null,
    };

    public static PermissionCardDescriptor Describe(ApprovalItem approval)
    {
        var (toolName, argumentsJson) = ReadApprovalTool(approval.ToolJson);
        // Any decision text other than the two known values, or a null decision, is mapped here;
        // only null leaves the card pending.
        PermissionOutcome recorded = approval.Decision switch
        {
            "approved" => PermissionOutcome.Allowed,
            "denied"   => PermissionOutcome.Denied,
            null       => PermissionOutcome.Pending,
            _          => PermissionOutcome.Stopped,
        };
        return PermissionCard(toolName, approval.Prompt, argumentsJson,
                              isAsking: approval.Decision == null, recorded,
                              new ApprovalTarget(approval.ApprovalId));
    }

    public static PermissionCardDescriptor Describe(ScreenshotRequestItem request)
    {
        ToolActivity tool = request.Tool;
        PermissionOutcome outcome = tool switch
        {
            { IsError: false }                 => PermissionOutcome.Allowed,
            { IsError: true }                  => PermissionOutcome.Denied,
            { Termination: not ToolTermination.None }    => PermissionOutcome.Stopped,
            _                                   => PermissionOutcome.Pending,
        };
        // Screenshot requests carry no prompt text of their own, so the catalog prompt for the
        // tool name decides the wording.
        return PermissionCard(tool.Name, "", tool.ArgumentsJson,
                              isAsking: tool.IsAwaitingAnswer && outcome == PermissionOutcome.Pending,
                              outcome, new ToolCallTarget(tool.CallId));
    }

    private static PermissionCardDescriptor PermissionCard(
        string toolName, string fallbackPrompt, string argumentsJson, bool isAsking,
        PermissionOutcome outcome, PermissionTarget target)
    {
        PermissionPrompt prompt = PermissionPrompt.For(toolName, fallbackPrompt, PermissionsCatalog.Current);
        // The first explanation argument that holds non-blank text wins, in the order of
        // ExplanationArguments, so "reason" is preferred over "purpose".
        string? reason = ExplanationArguments
            .Select(name => StringArgument(argumentsJson, name))
            .FirstOrDefault(text => text != null);
        string? code = StringArgument(argumentsJson, "code");
        // A pending card shows no outcome label.
        string? outcomeLabel = outcome == PermissionOutcome.Pending
            ? null : UserMessages.Current.PermissionOutcomeLabel(outcome);
        return new PermissionCardDescriptor(UserMessages.Current.PermissionRequestTitle(prompt.Title), prompt, toolName,
                                            reason, code, isAsking, outcomeLabel, target);
    }

    /// <summary>The named string property of a call's arguments; null when the payload is unreadable or
    /// the property is absent or not a string. Never throws.</summary>
    public static string? StringArgument(string argumentsJson, string name)
    {
        try
        {
            // JsonDocument is disposed at the end of this block, so the string is read out before
            // leaving it.
            using var document = JsonDocument.Parse(argumentsJson);
            if (document.RootElement.ValueKind == JsonValueKind.Object
                && document.RootElement.TryGetProperty(name, out var value)
                && value.ValueKind == JsonValueKind.String)
            {
                string? text = value.GetString();
                // Blank or whitespace-only strings count as absent, so callers fall through to the
                // next candidate.
                if (text != null && !string.IsNullOrWhiteSpace(text))
                    return text;
            }
        }
        catch (JsonException) { }
        return null;
    }

    /// <summary>Reads a tool request carried as `{"name":"<tool>","arguments"/"input":{...}}`. Malformed
    /// or non-object payloads come back as "no tool, no arguments"; without an arguments object the
    /// whole request stands in for the arguments.</summary>
    private static (string? ToolName, string ArgumentsJson) ReadApprovalTool(string? toolJson)
    {
        // An empty or blank payload is treated as "no tool". Arguments become "{}" so later
        // lookups parse to an empty object instead of failing.
        if (string.IsNullOrWhiteSpace(toolJson))
            return (null, "{}");

        try
        {
            using var document = JsonDocument.Parse(toolJson);
            JsonElement tool = document.RootElement;
            if (tool.ValueKind != JsonValueKind.Object)
                return (null, "{}");

            string? toolName = tool.TryGetProperty("name", out var nameElement)
                               && nameElement.ValueKind == JsonValueKind.String
                ? nameElement.GetString()
                : null;

            // "arguments" is checked before "input". Only an object value counts; a string or
            // array under either key is skipped.
            foreach (string key in new[] { "arguments", "input" })
            {
                if (tool.TryGetProperty(key, out var arguments) && arguments.ValueKind == JsonValueKind.Object)
                    return (toolName, arguments.GetRawText());
            }
            // Without an arguments object, the whole request is returned. Argument lookups then
            // also see top-level keys such as "name".
            return (toolName, tool.GetRawText());
        }
        catch (JsonException)
        {
            // The same fallback as for blank input, so callers never see a parse failure.
            return (null, "{}");
        }
    }

    /// <summary>
    /// Banner kinds are compared as exact lowercase strings. Only "verdict" sets the last flag, and
    /// only "error" offers a retry.
    /// </summary>
    public static BannerDescriptor Describe(BannerItem banner) => banner.Kind switch
    {
        "error"     => new(BannerSeverity.Error, false, BannerAction.Retry, banner.Message, false),
        "notice"    => new(BannerSeverity.Informational, true, BannerAction.None, banner.Message, false),
        "verdict"   => new(BannerSeverity.Informational, true, BannerAction.None, banner.Message, true),
        "cancelled" => new(BannerSeverity.Neutral, false, BannerAction.None,
                           string.IsNullOrEmpty(banner.Message) ? UserMessages.Current.StoppedByUser : banner.Message, false),
        // Unknown kinds are shown neutrally with their own message.
        _           => new(BannerSeverity.Neutral, false, BannerAction.None, banner.Message, false),
    };

    public static PlanCardDescriptor Describe(PlanCardState plan)
    {
        int total = plan.Steps.Count;
        int completed = plan.CompletedStepCount;
        // A finished plan counts as completed only when it has steps and all are done; a finished
        // plan with no steps, or with steps left, is stopped instead. For example, 3 of 4 steps
        // done gives Stopped.
        PlanLifecycle lifecycle = plan.IsFinished ? total > 0 && completed == total
                                      ? PlanLifecycle.Completed : PlanLifecycle.Stopped
                                : plan.IsWaiting ? PlanLifecycle.Waiting : PlanLifecycle.Working;
        return new PlanCardDescriptor(lifecycle, UserMessages.Current.PlanHeader(lifecycle, completed, total),
                                      plan.IsFinished, lifecycle == PlanLifecycle.Completed);
    }

    /// <summary>One step's presentation: the marker, whether its detail shows, and the blocked note.</summary>
    public static PlanStepDescriptor Describe(PlanStepState step)
        => new(GlyphFor(step.Status), IsExpanded(step.Status), step.Blocked);

    public static WorkingLogDescriptor Describe(WorkingLogState log)
        => new(UserMessages.Current.WorkingLogTitle(log.Phase), !log.IsCompleted);

    /// <summary>The marker a step's status names: a check, a progress ring, a dash, or a bare ring.</summary>
    public static StepGlyph GlyphFor(string status) => status switch
    {
        "completed"   => StepGlyph.Check,
        "in_progress" => StepGlyph.ProgressRing,
        "not_reached" => StepGlyph.Dash,
        _              => StepGlyph.Ring,
    };

    /// <summary>Whether a step's detail shows. Only the step being executed expands.</summary>
    public static bool IsExpanded(string status) => status == "in_progress";

    public static ProgressDescriptor? DescribeProgress(InteractionPresentation presentation, PhaseContext? phase)
    {
        // Activities not listed here produce no progress line; Unknown still yields an empty line
        // with a stop action.
        return presentation.Activity switch
        {
            ProgressActivity.Working => new ProgressDescriptor(PhaseText(phase), true, true, false, presentation.StartedAt, null, PinnedAction.Stop, null),
            ProgressActivity.AwaitingApproval => new ProgressDescriptor("Waiting for your approval", false, true, true, null, null, PinnedAction.Stop, null),
            ProgressActivity.AwaitingScreenshot => new ProgressDescriptor("Waiting for your screenshot", false, true, true, null, null, PinnedAction.Stop, null),
            ProgressActivity.Stopping => DescribeStopping(presentation),
            ProgressActivity.Unknown => new ProgressDescriptor("", false, false, false, null, null, PinnedAction.Stop, null),
            _ => null,
        };
    }

    private static ProgressDescriptor DescribeStopping(InteractionPresentation presentation)
    {
        UserMessages messages = UserMessages.Current;
        // While stopping, keep-working is pinned only if the user asked for the stop; otherwise
        // Stop stays pinned.
        var pinned = presentation.UserStopRequested ? PinnedAction.KeepWorking : PinnedAction.Stop;
        // The blocked note appears only when work cannot continue.
        string? blocked = presentation.CanKeepWorking ? null : messages.ActionBlockedByError;
        // The pending tool count feeds the waiting text, for example 2 calls still finishing.
        return new ProgressDescriptor(messages.Waiting(presentation.PendingToolCount), true, true, false,
                                      null, messages.WaitingHelp, pinned, blocked);
    }

    private static string PhaseText(PhaseContext? phase) => phase?.Phase switch
    {
        "plan"     => "Planning…",
        "execute"  => phase!.Step is { } step ? $"Executing step {step + 1} of {phase.StepCount}" : "Executing…",
        "finalize" => "Finishing…",
        _          => "Working…",
    };

    /// <summary>Formats elapsed seconds for display, after a middot separator.</summary>
    public static string FormatElapsed(int seconds)
        => $"· {seconds}s";

    /// <summary>Whether any part is a text part with non-empty text.</summary>
    public static bool HasText(IReadOnlyList<ContentPart> content)
        => content.Any(part => part is TextContentPart { Text.Length: > 0 });

    /// <summary>
    /// The order matters: the earlier name is preferred when both are present.
    /// </summary>
    private static readonly string[] ExplanationArguments = { "reason", "purpose" };
}
