/*
 * Defines the transcript entry records and the bindable state objects behind them, covering
 * assistant content, banners, approvals, plan cards, working logs and grouped tool calls. The
 * mutable state classes derive from BindableObject and report changes through SetField or
 * RaisePropertyChanged so bound views refresh, and each computed property is re-announced when an
 * input it reads changes. WorkingLogs.AppendTool folds consecutive calls of the same tool into one
 * group inside an output list. ScreenshotRequestItem exposes its wrapped ToolActivity's change
 * notifications as its own.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Loom.Companion.Core;
using Loom.Companion.Core.Protocol;

namespace Loom.Companion.Core.Transcript;

public sealed record AssistantContentItem(IReadOnlyList<ContentPart> Content, bool IsSummary, bool IsVisible) : TranscriptItem();

public sealed record BannerItem(string Kind, string Message, int? Code = null, string? Reason = null) : TranscriptItem();

public sealed record VerdictNotice(string Component, string Message);

public sealed record ApprovalItem(string ApprovalId, string Prompt, string ToolJson, string Decision) : TranscriptItem();

public sealed record PlanCardItem(PlanCardState Plan) : TranscriptItem();

public sealed record ScreenshotRequestItem(ToolActivity Tool) : TranscriptItem(), INotifyPropertyChanged
{
    /// <summary>
    /// The record stores no handlers itself; listeners are attached to and detached from the
    /// wrapped Tool, so they hear every property change that tool raises.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => Tool.PropertyChanged += value;
        remove => Tool.PropertyChanged -= value;
    }
}

public sealed record WorkingLogItem(WorkingLogState Log) : TranscriptItem();

public sealed record ToolActivityGroupItem(ToolActivityGroup Group) : TranscriptItem();

public sealed class WorkingLogState : BindableObject
{
    private bool _isCompleted;

    public required WorkingLogPhase Phase { get; init; }

    public bool IsCompleted
    {
        get => _isCompleted;
        set => SetField(ref _isCompleted, value);
    }

    /// <summary>
    /// Nested transcript entries for this log; AppendTool can be pointed at this collection to
    /// group tool calls inside it.
    /// </summary>
    public ObservableCollection<TranscriptItem> Output { get; } = [];
}

public sealed class ToolActivityGroup : BindableObject
{
    private bool _isExpanded;

    public required string Name { get; init; }

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetField(ref _isExpanded, value);
    }

    public ObservableCollection<ToolActivity> Calls { get; } = [];
}

public static class WorkingLogs
{
    /// <summary>Append a tool call, merging into the last tool activity group when names match.</summary>
    public static void AppendTool(ObservableCollection<TranscriptItem> output, ToolActivity tool)
    {
        // Only the last entry is examined, so calls named A, A give one group with two calls,
        // while A, B, A give three groups; names are compared with case-sensitive string equality.
        if (output.Count > 0
            && output[^1] is ToolActivityGroupItem { Group: { } group }
            && group.Name == tool.Name)
        {
            group.Calls.Add(tool);
            return;
        }

        // A fresh group starts collapsed because IsExpanded defaults to false.
        var newGroup = new ToolActivityGroup { Name = tool.Name };
        newGroup.Calls.Add(tool);
        output.Add(new ToolActivityGroupItem(newGroup));
    }
}

public sealed class ToolActivity : BindableObject
{
    public const string ScreenshotToolName = "request_screenshot";
    public const string ExecuteCodeToolName = "execute_code";
    public const string ExecuteQueryToolName = "execute_query";

    private bool? _isError;
    private string? _resultJson;
    private bool _isExpanded;
    private ToolTermination _termination;
    private bool _stopping;
    private bool _isAwaitingAnswer;

    public required string CallId { get; init; }
    public required string Name { get; init; }
    public required string ArgumentsJson { get; init; }
    public required bool ServerSide { get; init; }
    public bool IsScreenshotRequest => Name == ScreenshotToolName;
    /// <summary>
    /// True for either of the two execution tool names and false for every other name, including
    /// the screenshot tool.
    /// </summary>
    public bool IsExecutionTool => Name is ExecuteCodeToolName or ExecuteQueryToolName;

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetField(ref _isExpanded, value);
    }

    public bool IsAwaitingAnswer
    {
        get => _isAwaitingAnswer;
        set => SetField(ref _isAwaitingAnswer, value);
    }

    public ToolTermination Termination
    {
        get => _termination;
        set => SetField(ref _termination, value);
    }

    public bool Stopping
    {
        get => _stopping;
        set => SetField(ref _stopping, value);
    }

    /// <summary>
    /// Three-valued: it stays null until it is assigned.
    /// </summary>
    public bool? IsError
    {
        get => _isError;
        set => SetField(ref _isError, value);
    }

    public string? ResultJson
    {
        get => _resultJson;
        set => SetField(ref _resultJson, value);
    }

    public IReadOnlyList<ContentPart> Content { get; private set; } = [];

    /// <summary>
    /// Content has a private setter and does not notify on its own, so this method is the only way
    /// to replace it and raises the change itself.
    /// </summary>
    public void SetContent(IReadOnlyList<ContentPart> content)
    {
        Content = content;
        RaisePropertyChanged(nameof(Content));
    }
}

/// <summary>
/// One step in a plan card.
/// </summary>
public sealed class PlanStepState : BindableObject
{
    private string _detail = null!;
    private bool _blocked;
    private bool _detailsExpanded;

    public const string InterruptedStatus = "interrupted";

    public const string NotReachedStatus = "not_reached";

    public required int Index { get; init; }

    public required string Title
    {
        get => _title;
        set => SetField(ref _title, value);
    }

    public string Detail
    {
        get => _detail;
        set => SetField(ref _detail, value);
    }

    public required string Status
    {
        get => _status;
        set
        {
            // The four dependent properties are re-announced only when SetField reports that the
            // status actually changed.
            if (SetField(ref _status, value))
            {
                RaisePropertyChanged(nameof(ShowDetails));
                RaisePropertyChanged(nameof(CanToggleDetails));
                RaisePropertyChanged(nameof(DetailsAutomationName));
                RaisePropertyChanged(nameof(ShowInProgress));
            }
        }
    }

    public bool Blocked
    {
        get => _blocked;
        set
        {
            // Blocked feeds only ShowInProgress, so that is the one derived property re-announced.
            if (SetField(ref _blocked, value))
            {
                RaisePropertyChanged(nameof(ShowInProgress));
            }
        }
    }

    /// <summary>
    /// For example, Status "in_progress" with Blocked true gives false, while the same status with
    /// Blocked false gives true.
    /// </summary>
    public bool ShowInProgress => Status == "in_progress" && !Blocked;

    /// <summary>
    /// An in-progress step always shows its details whatever the toggle holds; any other status
    /// shows them only after ToggleDetails has expanded them.
    /// </summary>
    public bool ShowDetails => Status == "in_progress" || _detailsExpanded;

    public bool CanToggleDetails => Status is "completed" or InterruptedStatus;

    public string DetailsAutomationName => ShowDetails
        ? "Expanded step details"
        : "Collapsed step details";

    public void ToggleDetails()
    {
        // Does nothing unless the step is completed or interrupted; passing nameof(ShowDetails)
        // makes the flip notify ShowDetails rather than the private field's name.
        if (CanToggleDetails && SetField(ref _detailsExpanded, !_detailsExpanded, nameof(ShowDetails)))
        {
            RaisePropertyChanged(nameof(DetailsAutomationName));
        }
    }

    /// <summary>
    /// Title and Status start empty, so ShowInProgress, ShowDetails and CanToggleDetails begin
    /// false until a status is set.
    /// </summary>
    private string _title = "";
    private string _status = "";
    public ObservableCollection<TranscriptItem> Output { get; } = [];
}
