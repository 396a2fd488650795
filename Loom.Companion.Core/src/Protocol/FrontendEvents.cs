/*
 * Builds the JSON lines the add-on sends upstream, each one a generated event model with a fixed
 * "type" and an "addon" origin, serialized with one shared options object. Most methods serialize
 * the model directly. ApprovalResponse and SetGrant instead serialize an anonymous object so the
 * caller's decision or grant string is written as given, and camelCase naming keeps those property
 * names aligned with the models. Because WriteIndented is false and the serializer escapes line
 * breaks inside strings, each result is a single line.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Loom.Companion.Core.Protocol.Generated;

namespace Loom.Companion.Core.Protocol;

public static class FrontendEvents
{
    /// <summary>
    /// Enums are written as camelCase strings, while integers are still accepted when reading.
    /// Property names are camelCase too, so the anonymous objects below match the generated
    /// models on the wire.
    /// </summary>
    private static readonly JsonSerializerOptions SerializerOptions = new()
    {
        WriteIndented = false,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, allowIntegerValues: true) }
    };

    public static string Hello(string? companionVersion, string? companionGitSha, string? permissionsVersion)
    {
        var e = new FrontendHelloEvent
        {
            Type = "control/hello",
            Origin = "addon",
            CompanionVersion = companionVersion,
            CompanionGitSha = companionGitSha,
            PermissionsVersion = permissionsVersion
        };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string UserMessage(string text)
    {
        // Line endings are normalized to "\n", so "a\r\nb\rc" becomes "a\nb\nc". Replacing "\r\n"
        // before lone '\r' keeps a Windows line break from turning into two newlines.
        var normalized = text.Replace("\r\n", "\n").Replace('\r', '\n');
        // The whole message goes out as one text block in the content array.
        var e = new JrnlUserMessageEvent
        {
            Type = "journal/user-message",
            Origin = "addon",
            Content = [new JrnlTextBlock { Type = "text", Text = normalized }]
        };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string Cancel()
    {
        var e = new FrontendCancelEvent { Type = "control/cancel", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string KeepWorking()
    {
        var e = new FrontendKeepWorkingEvent { Type = "control/keep-working", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string ApprovalResponse(string approvalId, string decision)
    {
        // The switch is case-sensitive and throws ArgumentOutOfRangeException for anything other
        // than "approved" or "denied", so "Approved" is rejected before any JSON is produced.
        var e = new JrnlApprovalResponseEvent
        {
            Type = "journal/approval-response",
            Origin = "addon",
            ApprovalId = approvalId,
            Decision = decision switch
            {
                "approved" => JrnlApprovalResponseEventDecision.Approved,
                "denied" => JrnlApprovalResponseEventDecision.Denied,
                _ => throw new ArgumentOutOfRangeException(nameof(decision), decision, "Unknown approval decision.")
            }
        };
        // The anonymous object writes the caller's decision string rather than e.Decision, and
        // camelCase naming turns its members into "type", "origin", "approvalId" and "decision".
        return JsonSerializer.Serialize(new { e.Type, e.Origin, e.ApprovalId, decision }, SerializerOptions);
    }
    public static string DeclineScreenshot(string callId)
    {
        // This answers the screenshot call named by callId with an error result that carries a
        // fixed explanatory text block.
        var e = new JrnlClientToolResultEvent
        {
            Type = "journal/tool-result",
            Origin = "addon",
            CallId = callId,
            Content = [new JrnlTextBlock { Type = "text", Text = "User declined to provide a screenshot." }],
            IsError = true
        };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string SyncSession()
    {
        var e = new FrontendSyncSessionEvent { Type = "control/sync-session", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string SyncJournal()
    {
        var e = new FrontendSyncJournalEvent { Type = "control/sync-journal", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string Logout()
    {
        var e = new FrontendLogoutEvent { Type = "control/logout", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string Login()
    {
        var e = new FrontendLoginEvent { Type = "control/login", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string CancelLogin()
    {
        var e = new FrontendCancelLoginEvent { Type = "control/cancel-login", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string CaptureViewport(string requestId)
    {
        var e = new FrontendCaptureViewportEvent
        {
            Type = "control/capture-viewport",
            Origin = "addon",
            RequestId = requestId
        };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    /// <summary>
    /// The path is passed through as given; nothing here checks that it exists.
    /// </summary>
    public static string AttachFile(string requestId, string path)
    {
        var e = new FrontendAttachFileEvent
        {
            Type = "control/attach-file",
            Origin = "addon",
            RequestId = requestId,
            Path = path
        };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string ClearAttachment()
    {
        var e = new FrontendClearAttachmentEvent { Type = "control/clear-attachment", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    public static string CaptureScreenshot(string callId)
    {
        var e = new FrontendCaptureScreenshotEvent
        {
            Type = "control/capture-screenshot",
            Origin = "addon",
            CallId = callId
        };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
    /// <summary>
    /// Neither group nor grant is validated here, so any string is sent.
    /// </summary>
    public static string SetGrant(string group, string grant)
    {
        var e = new FrontendSetGrantEvent { Type = "control/set-grant", Origin = "addon", Group = group };
        // As in ApprovalResponse, the grant string is written as given next to "type", "origin"
        // and "group" instead of being set on the model.
        return JsonSerializer.Serialize(new { e.Type, e.Origin, e.Group, grant }, SerializerOptions);
    }
    public static string SessionReset()
    {
        // The model type carries a Control prefix rather than Frontend, but the origin is still
        // "addon" like every other builder in this class.
        var e = new ControlSessionResetEvent { Type = "control/session-reset", Origin = "addon" };
        return JsonSerializer.Serialize(e, SerializerOptions);
    }
}
