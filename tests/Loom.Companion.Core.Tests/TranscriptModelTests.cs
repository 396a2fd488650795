/*
 * Drives TranscriptModel the way the window does: each wire line is parsed by
 * DownstreamEventReader.TryRead and passed to Apply in order. Describe flattens the resulting
 * Items into indented text so that whole transcripts compare as strings. Several tests pass items
 * or the current Phase to TranscriptPresenter to check what the UI would show. Turn is one
 * complete plan, execute and finalize exchange, and tests replay prefixes of it to stop the turn
 * at a chosen point.
 */
using System.Collections.Specialized;
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Core.Tests;

/// <summary>The transcript model, fed the way the window feeds it: wire lines in, items out.</summary>
public sealed class TranscriptModelTests
{
    /// <summary>
    /// Wire order: the user message, the plan phase with a query call, a two-step plan, execute on
    /// step 0 with a code call and its result, both steps completed, and then finalize with a
    /// summary and finish.
    /// </summary>
    private static readonly string[] Turn =
    [
        """{"type":"journal/user-message","origin":"addon","content":[{"type":"text","text":"Add a cube"}]}""",
        """{"type":"journal/phase-start","origin":"gateway","phase":"plan","stepCount":0}""",
        """{"type":"journal/tool-call","origin":"llm","callId":"q1","name":"execute_query","arguments":{"code":"len(bpy.data.objects)"}}""",
        """{"type":"journal/plan-update","origin":"gateway","steps":[{"title":"Add the cube","status":"pending"},{"title":"Name it","status":"pending"}]}""",
        """{"type":"journal/phase-start","origin":"gateway","phase":"execute","step":0,"stepCount":2}""",
        """{"type":"journal/plan-update","origin":"gateway","steps":[{"title":"Add the cube","detail":"Adding","status":"in_progress"},{"title":"Name it","status":"pending"}]}""",
        """{"type":"journal/tool-call","origin":"llm","callId":"c1","name":"execute_code","arguments":{"code":"bpy.ops.mesh.primitive_cube_add()"}}""",
        """{"type":"journal/tool-result","origin":"gateway","callId":"c1","content":[{"type":"text","text":"ok"}],"isError":false}""",
        """{"type":"journal/plan-update","origin":"gateway","steps":[{"title":"Add the cube","status":"completed"},{"title":"Name it","status":"completed"}]}""",
        """{"type":"journal/phase-start","origin":"gateway","phase":"finalize","stepCount":2}""",
        """{"type":"journal/content-block","origin":"llm","content":{"type":"text","text":"Added a cube."}}""",
        """{"type":"journal/finish","origin":"gateway","reason":"completed"}""",
    ];

    private static void Feed(TranscriptModel model, params IEnumerable<string> lines)
    {
        foreach (var line in lines)
        {
            // A line the reader rejects fails the test and names that line; events are applied in
            // order because later ones refer to earlier ones by callId or approvalId.
            Assert.True(DownstreamEventReader.TryRead(line, out var evt), line);
            model.Apply(evt!);
        }
    }

    /// <summary>One line per item, nested outputs indented, for comparing whole transcripts.</summary>
    private static string Describe(IEnumerable<TranscriptItem> items, string indent = "") => string.Concat(items.Select(item => indent + item switch
    {
        UserMessageItem user => "user " + ((TextContentPart)user.Content[0]).Text + "\n",
        AssistantContentItem content => (content.IsSummary ? "summary " : "narration ") + ((TextContentPart)content.Content[0]).Text + "\n",
        WorkingLogItem log => $"log {log.Log.Phase} done={log.Log.IsCompleted}\n" + Describe(log.Log.Output, indent + "  "),
        PlanCardItem plan => $"plan finished={plan.Plan.IsFinished}\n" + string.Concat(plan.Plan.Steps.Select(step =>
            $"{indent}  step {step.Title} {step.Status}\n" + Describe(step.Output, indent + "    "))),
        ToolActivityGroupItem group => $"tools {group.Group.Name}: " + string.Join(", ", group.Group.Calls.Select(call =>
            $"{call.CallId} error={call.IsError} {call.Termination}")) + "\n",
        ApprovalItem approval => $"approval {approval.ApprovalId} {approval.Decision}\n",
        ScreenshotRequestItem request => $"screenshot {request.Tool.CallId} asking={request.Tool.IsAwaitingAnswer}\n",
        BannerItem banner => $"banner {banner.Kind} {banner.Message} {banner.Code}\n",
        _ => item + "\n",
    }));

    [Fact]
    public void FullTurn_NestsToolCallsInTheLogAndTheStep()
    {
        var model = new TranscriptModel();
        Feed(model, Turn);

        // q1 never receives a result, so it ends with an unset error flag and Stopped. c1 nests
        // under the step that was running when it was called, and the content block after finalize
        // becomes a summary.
        Assert.Equal("""
            user Add a cube
            log Plan done=True
              tools execute_query: q1 error= Stopped
            plan finished=True
              step Add the cube completed
                tools execute_code: c1 error=False None
              step Name it completed
            log Finalize done=True
            summary Added a cube.

            """.ReplaceLineEndings("\n"), Describe(model.Items));
        // After the finish event, no phase remains current.
        Assert.Null(model.Phase);
    }

    [Fact]
    public void Phase_FeedsTheProgressLine()
    {
        var model = new TranscriptModel();
        // Five lines stop just after execute starts on step 0 of 2, which the progress line
        // reports as step 1.
        Feed(model, Turn.Take(5));
        var presentation = new InteractionPresentation();
        presentation.ApplyState("streaming");

        Assert.Equal("Executing step 1 of 2", TranscriptPresenter.DescribeProgress(presentation, model.Phase)!.Text);
    }

    [Fact]
    public void ApprovalResponse_ReplacesTheRequestWithItsDecision()
    {
        var model = new TranscriptModel();
        Feed(model, """{"type":"journal/approval-request","origin":"gateway","approvalId":"ap-1","prompt":"Run this code?","tool":{"name":"execute_code","arguments":{"code":"x = 1"}}}""");
        // While unanswered, the approval item describes as asking and exposes the code of the tool
        // it would run.
        var asking = TranscriptPresenter.DescribePermission(Assert.Single(model.Items))!;
        Assert.True(asking.IsAsking);
        Assert.Equal("x = 1", asking.Code);
        var changes = new List<NotifyCollectionChangedAction>();
        // Records only the changes raised from here on, so the response's effect is seen in
        // isolation.
        model.Items.CollectionChanged += (_, e) => changes.Add(e.Action);

        Feed(model, """{"type":"journal/approval-response","origin":"addon","approvalId":"ap-1","decision":"denied"}""");

        // The response swaps the existing item in place with a single Replace, and the list still
        // holds one item.
        Assert.Equal([NotifyCollectionChangedAction.Replace], changes);
        var answered = TranscriptPresenter.DescribePermission(Assert.Single(model.Items))!;
        Assert.False(answered.IsAsking);
        Assert.Equal(UserMessages.Current.PermissionOutcomeLabel(PermissionOutcome.Denied), answered.OutcomeLabel);
    }

    [Fact]
    public void ScreenshotRequest_AsksOnlyWhileAwaitingAScreenshot()
    {
        var model = new TranscriptModel();
        // A request_screenshot call becomes its own ScreenshotRequestItem.
        Feed(model, """{"type":"journal/tool-call","origin":"llm","callId":"s1","name":"request_screenshot","arguments":{}}""");
        var request = Assert.IsType<ScreenshotRequestItem>(Assert.Single(model.Items));
        // The call alone does not make the item ask, and the same item instance shows each later
        // state change.
        Assert.False(TranscriptPresenter.Describe(request).IsAsking);

        Feed(model, """{"type":"control/interaction-state","origin":"addon","state":"awaiting_screenshot"}""");
        Assert.True(TranscriptPresenter.Describe(request).IsAsking);

        // Moving to stopping ends the asking and marks the tool as stopping.
        Feed(model, """{"type":"control/interaction-state","origin":"addon","state":"stopping"}""");
        Assert.False(TranscriptPresenter.Describe(request).IsAsking);
        Assert.True(request.Tool.Stopping);
    }

    [Fact]
    public void FinishAfterCancel_InterruptsTheRunningStepAndSaysStoppedByUser()
    {
        var model = new TranscriptModel();
        // Seven lines stop after c1 is called inside step 0 and before its result arrives, so the
        // cancel finds a running step with an open call.
        Feed(model, Turn.Take(7));
        Feed(model, """{"type":"journal/finish","origin":"gateway","reason":"cancelled"}""");

        var plan = model.Items.OfType<PlanCardItem>().Single().Plan;
        // The running step becomes interrupted, the untouched step becomes not reached with a
        // detail from the resource, and c1 ends as Stopped.
        Assert.Equal([PlanStepState.InterruptedStatus, PlanStepState.NotReachedStatus], plan.Steps.Select(step => step.Status));
        Assert.Equal(UserMessages.Current.PlanStepNotReached, plan.Steps[1].Detail);
        Assert.Equal(ToolTermination.Stopped, ((ToolActivityGroupItem)plan.Steps[0].Output.Single()).Group.Calls.Single().Termination);
        var banner = TranscriptPresenter.Describe(Assert.IsType<BannerItem>(model.Items[^1]));
        Assert.Equal(UserMessages.Current.StoppedByUser, banner.Message);
        // A cancel ends with a stopped-by-user banner that offers no action, unlike an error
        // finish, which offers Retry.
        Assert.Equal(BannerAction.None, banner.Action);
    }

    [Fact]
    public void FinishAfterError_FailsOpenCallsAndOffersRetry()
    {
        var model = new TranscriptModel();
        // Three lines leave the plan phase open with q1 still waiting for a result.
        Feed(model, Turn.Take(3));
        Feed(model, """{"type":"journal/finish","origin":"gateway","reason":"error","message":"The gateway timed out.","code":504}""");

        // An error finish marks the open call Failed rather than Stopped, closes the log, and
        // appends an error banner with the finish message and code.
        Assert.Equal("""
            user Add a cube
            log Plan done=True
              tools execute_query: q1 error= Failed
            banner error The gateway timed out. 504

            """.ReplaceLineEndings("\n"), Describe(model.Items));
        Assert.Equal(BannerAction.Retry, TranscriptPresenter.Describe((BannerItem)model.Items[^1]).Action);
    }

    [Fact]
    public void Snapshot_RebuildsTheLiveTranscriptWithOneReset()
    {
        var live = new TranscriptModel();
        Feed(live, Turn);
        var model = new TranscriptModel();
        // Before the snapshot the model holds a verdict notice and a stale user message; the
        // snapshot must drop the message but keep the notice.
        Feed(model, """{"type":"control/unsupported","origin":"addon","verdict":"warn","component":"gpu","message":"Old GPU"}""");
        Feed(model, """{"type":"journal/user-message","origin":"addon","content":[{"type":"text","text":"stale"}]}""");
        var changes = new List<NotifyCollectionChangedAction>();
        model.Items.CollectionChanged += (_, e) => changes.Add(e.Action);

        model.ApplySnapshot(Turn);

        // The whole rebuild raises one Reset rather than one change per item, and the result
        // matches a model fed the same lines live.
        Assert.Equal([NotifyCollectionChangedAction.Reset], changes);
        Assert.Equal(Describe(live.Items), Describe(model.Items));
        Assert.Single(model.VerdictNotices);
    }

    [Fact]
    public void VerdictNotices_AddReplaceByComponentAndDismiss()
    {
        var model = new TranscriptModel();
        Feed(model,
            """{"type":"control/unsupported","origin":"addon","verdict":"warn","component":"gpu","message":"Old GPU"}""",
            """{"type":"control/unsupported","origin":"addon","verdict":"warn","component":"addon","message":"Update the add-on"}""",
            """{"type":"control/unsupported","origin":"addon","verdict":"warn","component":"gpu","message":"Very old GPU"}""",
            """{"type":"control/unsupported","origin":"addon","verdict":"hard-kill","component":"core","message":"Unsupported"}""");

        // Notices are keyed by component: the second gpu warning replaces the first in its place
        // ahead of the addon one, and the hard-kill verdict adds no notice.
        Assert.Equal([new VerdictNotice("gpu", "Very old GPU"), new VerdictNotice("addon", "Update the add-on")], model.VerdictNotices);

        // Dismissing removes only that component's notice, and none of these verdict events added
        // a transcript item.
        model.DismissVerdict("gpu");

        Assert.Equal([new VerdictNotice("addon", "Update the add-on")], model.VerdictNotices);
        Assert.Empty(model.Items);
    }
}
