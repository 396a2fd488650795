/*
 * Keeps one line-based duplex connection to a backend reached by pipe name, reconnecting on its
 * own and routing each incoming line to typed events. ConnectAsync, serialized by a semaphore,
 * replaces any earlier RecoverySession and starts a background loop for the new pipe. Each pass of
 * that loop opens a transport, starts a reader and sends the handshake. After any earlier
 * connection it also waits for a journal snapshot, then publishes Connected and waits for the link
 * to close. HandleLine runs on the reader task and can set a detach or hard-unsupported flag that
 * ends the loop. The Send methods all write through whichever channel is current, and every state
 * change goes through SetState, which also completes WaitForStateAsync callers.
 */
using System.Text;
using System.Text.Json;
using System.Threading;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Protocol.Generated;
using Loom.Companion.Core.Permissions;
using Loom.Companion.Core.Transport;

namespace Loom.Companion.Core.Connection;

/// <summary>
/// Code here runs on three kinds of thread: callers of ConnectAsync or DisposeAsync, which hold
/// _gate; the per-session recovery loop; and per-connection reader tasks, which mutate flags and
/// state without taking _gate.
/// </summary>
public sealed class ConnectionManager : IAsyncDisposable
{
    /// <summary>
    /// Shared by journal-snapshot and session-info deserialization and by re-serializing snapshot
    /// events that are not already JsonElements, so output stays on one line.
    /// </summary>
    private static readonly JsonSerializerOptions SerializerOptions = new()
    {
        WriteIndented = false,
    };
    /// <summary>
    /// Handed to the transport's ConnectAsync on every attempt, so one attempt against an absent
    /// pipe takes at most about this long before backoff starts.
    /// </summary>
    public static readonly TimeSpan ConnectAttemptTimeout = TimeSpan.FromSeconds(1);
    private readonly Func<string, IDuplexTransport> _transportFactory;
    private readonly string _companionVersion;
    private readonly string _companionGitSha;
    private readonly string _permissionsVersion;
    /// <summary>
    /// Only the backoff wait uses this, so a test can replace real time; it defaults to Task.Delay.
    /// </summary>
    private readonly Func<TimeSpan, CancellationToken, Task> _delay;
    /// <summary>
    /// Serializes ConnectAsync and DisposeAsync so two swaps cannot stop or install sessions at the
    /// same time; the recovery loop never takes it.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);
    /// <summary>
    /// Guards _state writes together with _stateWaiters so a waiter cannot register between a check
    /// and a transition.
    /// </summary>
    private readonly object _stateLock = new();
    /// <summary>
    /// One completion per awaited state, shared by every waiter for that state and removed when
    /// SetState reaches it.
    /// </summary>
    private readonly Dictionary<ConnectionState, TaskCompletionSource> _stateWaiters = [];

    /// <summary>
    /// The channel the Send methods write to; it is installed before the handshake and cleared only
    /// through ClearChannel, so tearing down an old connection cannot null a newer one's channel.
    /// </summary>
    private LineChannel? _channel;
    /// <summary>
    /// The current recovery session; Publish drops any state coming from a session that is no
    /// longer this one.
    /// </summary>
    private RecoverySession? _session;
    private ConnectionState _state;
    private string? _connectedPipeName;
    /// <summary>
    /// Set by the reader thread on a hard-kill verdict and never reset here; after that
    /// ConnectAsync does nothing and only Unsupported may be published.
    /// </summary>
    private volatile bool _hardUnsupported;
    /// <summary>
    /// Spans sessions: once any pipe has connected, every later connection must resync before it
    /// counts as Connected.
    /// </summary>
    private volatile bool _everConnected;
    /// <summary>
    /// 0 or 1, flipped once by Interlocked.Exchange in DisposeAsync.
    /// </summary>
    private int _disposed;

    /// <summary>
    /// Throws ArgumentException when companionVersion is null or whitespace; the git SHA is not
    /// checked, and permissionsVersion falls back to the current catalog version.
    /// </summary>
    public ConnectionManager(
        Func<string, IDuplexTransport> transportFactory,
        string companionVersion,
        string companionGitSha,
        Func<TimeSpan, CancellationToken, Task>? delay = null,
        string? permissionsVersion = null)
    {
        _transportFactory = transportFactory;
        _delay = delay ?? Task.Delay;
        _companionVersion = string.IsNullOrWhiteSpace(companionVersion)
            ? throw new ArgumentException("A companion version is required.", nameof(companionVersion))
            : companionVersion;
        _companionGitSha = companionGitSha;
        _permissionsVersion = permissionsVersion ?? PermissionsCatalog.Current.Version;
    }

    public event Action<ConnectionState>? StateChanged;
    public event Action<string>? MessageReceived;
    public event Action<DownstreamEvent>? EventReceived;
    public event Action<SessionInfoProjection>? SessionInfoProjectionReceived;
    public event Action<SessionInfo>? SessionInfoReceived;
    public event Action<IReadOnlyList<string>>? JournalSnapshotReceived;
    public string LastMessage { get; private set; } = "";
    public ConnectionState State => _state;
    /// <summary>
    /// Reads as null whenever the state is anything but Connected, even if the field still holds a
    /// pipe name.
    /// </summary>
    public string? ConnectedPipeName => State == ConnectionState.Connected ? _connectedPipeName : null;

    /// The pipe recovery is actively targeting, or null once the recovery
    /// session has fully wound down (parked, cancelled, disposed).
    public string? TargetPipeName
    {
        get
        {
            // Copies the field once because the gate is not held here and another thread may
            // replace the session between the check and the read.
            var session = _session;
            return session is { Retained: true } ? session.PipeName : null;
        }
    }

    /// Idempotent connect/swap to a preferred Blender session. A connection
    /// already targeting this pipe is left alone; targeting a new pipe detaches
    /// and swaps to it. Returns after the first attempt has connected and
    /// completed its hello handshake, or failed and parked (the background
    /// recovery loop, with bounded backoff, owns every subsequent attempt).
    public async Task ConnectAsync(string pipeName, CancellationToken cancellationToken = default)
    {
        // Declared outside the try so the first attempt can be awaited after the gate is released,
        // letting another ConnectAsync swap pipes meanwhile.
        RecoverySession session;
        await _gate.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // After disposal or a hard-kill verdict the call returns quietly instead of throwing.
            if (_hardUnsupported || Volatile.Read(ref _disposed) == 1)
            {
                return;
            }
            if (State == ConnectionState.Connected && string.Equals(_connectedPipeName, pipeName, StringComparison.Ordinal))
            {
                return;
            }
            var existing = _session;
            // The same pipe is still being retried: Wake cuts the current backoff short, and the
            // call returns without waiting for that attempt.
            if (existing is { Retained: true } && string.Equals(existing.PipeName, pipeName, StringComparison.Ordinal))
            {
                existing.Wake();
                return;
            }
            // Reached for a different pipe, or when the old session's loop has already ended;
            // Swapping is shown only if a link was actually up, and states the stopping session
            // publishes later are suppressed by IsStopping.
            if (existing is not null)
            {
                if (State == ConnectionState.Connected)
                {
                    SetState(ConnectionState.Swapping);
                }
                // Waits up to two seconds for the old loop to exit, while still holding the gate.
                await existing.StopAsync().ConfigureAwait(false);
                _session = null;
            }
            _connectedPipeName = null;
            session = new RecoverySession(pipeName);
            _session = session;
            // CancellationToken.None makes sure the loop starts; cancellation reaches it only
            // through session.Token, and Start keeps the task so StopAsync can wait for it.
            session.Start(Task.Run(() => RunRecoveryAsync(session), CancellationToken.None));
        }
        finally
        {
            _gate.Release();
        }

        // Cancelling this token only abandons the wait; the session keeps running and owns every
        // later attempt.
        await session.FirstAttemptSettled.WaitAsync(cancellationToken).ConfigureAwait(false);
    }

    public Task SwapPipeAsync(string pipeName, CancellationToken cancellationToken = default)
        => ConnectAsync(pipeName, cancellationToken);

    /// <summary>
    /// Backoff grows with consecutive failures and is capped: 1 gives 250 ms, 2 gives 500 ms, 3
    /// gives 1 s, 4 or more gives 2 s. The loop only passes values of 1 or more.
    /// </summary>
    internal static TimeSpan DelayAfterFailure(int failures) => failures switch
    {
        1 => TimeSpan.FromMilliseconds(250),
        2 => TimeSpan.FromMilliseconds(500),
        3 => TimeSpan.FromSeconds(1),
        _ => TimeSpan.FromSeconds(2),
    };

    /// <summary>
    /// One loop per session. Connect, handshake and resync each fail the same way: tear down, count
    /// the failure, publish Reconnecting, settle the first attempt and back off. A successful
    /// connection resets the count.
    /// </summary>
    private async Task RunRecoveryAsync(RecoverySession session)
    {
        var token = session.Token;
        var failures = 0;
        var everConnected = false;
        try
        {
            while (!token.IsCancellationRequested)
            {
                // Only the first pass of a fresh session shows Connecting; any pass after a
                // failure or a dropped link shows Reconnecting.
                Publish(session, everConnected || failures > 0 ? ConnectionState.Reconnecting : ConnectionState.Connecting);
                var connection = await TryConnectAsync(session, token).ConfigureAwait(false);
                if (connection is null)
                {
                    // A connect that failed because the session was stopped ends the loop without
                    // counting a failure.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                    failures++;
                    Publish(session, ConnectionState.Reconnecting);
                    // Settling is idempotent, so this only matters on the first pass, letting
                    // ConnectAsync return after a failed first attempt.
                    session.SettleFirstAttempt();
                    await WaitBeforeNextAttemptAsync(session, DelayAfterFailure(failures), token).ConfigureAwait(false);
                    continue;
                }

                if (!await HandshakeAsync(connection, token).ConfigureAwait(false))
                {
                    // TryConnectAsync already installed the channel and started reading, so both
                    // must be undone before retrying.
                    await connection.StopAsync().ConfigureAwait(false);
                    ClearChannel(connection);
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                    failures++;
                    Publish(session, ConnectionState.Reconnecting);
                    session.SettleFirstAttempt();
                    await WaitBeforeNextAttemptAsync(session, DelayAfterFailure(failures), token).ConfigureAwait(false);
                    continue;
                }

                // Settled before the resync wait, so ConnectAsync returns once the handshake is
                // sent, even though Connected may not be published yet.
                session.SettleFirstAttempt();
                // Fails when the connection closes or the session is cancelled before a journal
                // snapshot arrives.
                if (_everConnected && !await WaitForResyncAsync(connection, token).ConfigureAwait(false))
                {
                    await connection.StopAsync().ConfigureAwait(false);
                    ClearChannel(connection);
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                    failures++;
                    Publish(session, ConnectionState.Reconnecting);
                    session.SettleFirstAttempt();
                    await WaitBeforeNextAttemptAsync(session, DelayAfterFailure(failures), token).ConfigureAwait(false);
                    continue;
                }

                failures = 0;
                everConnected = true;
                _everConnected = true;
                _connectedPipeName = session.PipeName;
                Publish(session, ConnectionState.Connected);
                // Clears any wake that arrived while connecting, so it cannot cut short the
                // backoff after some later failure.
                session.ConsumeWake();
                session.SettleFirstAttempt();

                // Completes when the reader ends (end of stream, I/O error, cancellation) or when
                // the connection is stopped.
                await connection.Closed.ConfigureAwait(false);
                await connection.StopAsync().ConfigureAwait(false);
                ClearChannel(connection);
                _connectedPipeName = null;
                // A plain drop falls through to an immediate reconnect with no backoff; only a
                // detach or a hard kill ends the loop.
                if (session.IntentionalDetach || _hardUnsupported)
                {
                    break;
                }
                // An unintentional drop keeps the session retained: the next
                // iteration reconnects itself.
            }
        }
        finally
        {
            // Runs on every exit, including exceptions; clearing Retained makes a later
            // ConnectAsync for the same pipe start a new session rather than wake this dead one.
            session.Retained = false;
            session.SettleFirstAttempt();
        }

        if (session.IntentionalDetach && !_hardUnsupported)
        {
            // Publish still accepts this state because a session whose loop ends on its own stays
            // in _session.
            Publish(session, ConnectionState.WaitingForBlender);
        }
    }

    /// <summary>
    /// Any exception from the factory or from connecting, including timeout and cancellation, turns
    /// into null after the transport, if created, is disposed.
    /// </summary>
    private async Task<ActiveConnection?> TryConnectAsync(RecoverySession session, CancellationToken token)
    {
        IDuplexTransport? transport = null;
        try
        {
            transport = _transportFactory(session.PipeName);
            await transport.ConnectAsync(ConnectAttemptTimeout, token).ConfigureAwait(false);
        }
        catch
        {
            if (transport is not null)
            {
                await SafeDisposeAsync(transport).ConfigureAwait(false);
            }
            return null;
        }

        var connection = new ActiveConnection(transport, token);
        // Recorded before the cancellation check so StopAsync can reach a connection that is
        // mid-handshake.
        session.Current = connection;
        if (token.IsCancellationRequested)
        {
            await connection.StopAsync().ConfigureAwait(false);
            return null;
        }
        // The channel and reader are set up before the handshake is written, so replies to hello
        // cannot arrive unread.
        _channel = connection.Channel;
        connection.StartReading(line => HandleLine(session, connection, line));
        return connection;
    }

    /// Emits the once per connection handshake (`hello`,
    /// `sync_session`, `sync_journal`).
    private async Task<bool> HandshakeAsync(ActiveConnection connection, CancellationToken token)
    {
        try
        {
            await connection.Channel.WriteLineAsync(FrontendEvents.Hello(_companionVersion, _companionGitSha, _permissionsVersion), token).ConfigureAwait(false);
            await connection.Channel.WriteLineAsync(FrontendEvents.SyncSession(), token).ConfigureAwait(false);
            await connection.Channel.WriteLineAsync(FrontendEvents.SyncJournal(), token).ConfigureAwait(false);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// True only when a journal snapshot (HandleLine's MarkResynced) beats both the connection
    /// closing and the session token being cancelled.
    /// </summary>
    private static async Task<bool> WaitForResyncAsync(ActiveConnection connection, CancellationToken token)
    {
        var cancelled = Task.Delay(Timeout.Infinite, token);
        var first = await Task.WhenAny(connection.Resynced, connection.Closed, cancelled).ConfigureAwait(false);
        if (cancelled.IsFaulted)
        {
            _ = cancelled.Exception;
        }
        return first == connection.Resynced;
    }

    /// Bounded backoff between failed attempts, woken early by an explicit
    /// connect request (`ConnectAsync`).
    private async Task WaitBeforeNextAttemptAsync(RecoverySession session, TimeSpan delay, CancellationToken token)
    {
        // NextWake is installed before waiting, so a Wake that arrived earlier completes the wait
        // at once instead of being lost.
        var wake = session.NextWake();
        var delayTask = _delay(delay, token);
        await Task.WhenAny(delayTask, wake).ConfigureAwait(false);
        // Each wake is consumed once, so a single ConnectAsync shortens only one backoff.
        session.ConsumeWake();
        if (delayTask.IsFaulted)
        {
            _ = delayTask.Exception;
        }
    }

    /// Ignores stopping or replaced sessions; once the backend has reported
    /// hard unsupported, only that state may be published.
    private void Publish(RecoverySession session, ConnectionState state)
    {
        if (session.IsStopping || !ReferenceEquals(_session, session))
        {
            return;
        }
        // HandleLine sets Unsupported itself through SetState; this check only keeps the loop from
        // overwriting it afterwards.
        if (_hardUnsupported && state != ConnectionState.Unsupported)
        {
            return;
        }
        SetState(state);
    }

    /// <summary>
    /// Compares by reference so tearing down an old connection leaves a newer connection's channel
    /// installed.
    /// </summary>
    private void ClearChannel(ActiveConnection connection)
    {
        if (ReferenceEquals(_channel, connection.Channel))
        {
            _channel = null;
        }
    }

    /// <summary>
    /// Swallows every exception from DisposeAsync, since teardown must go on.
    /// </summary>
    private static async Task SafeDisposeAsync(IAsyncDisposable disposable)
    {
        try
        {
            await disposable.DisposeAsync().ConfigureAwait(false);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Each Send method throws InvalidOperationException when no channel is installed. Because the
    /// channel exists from connect onward, sends can go out before Connected is published.
    /// </summary>
    public async Task SendUserMessageAsync(string text, CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.UserMessage(text), cancellationToken).ConfigureAwait(false);

    public async Task SendCancelAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.Cancel(), cancellationToken).ConfigureAwait(false);

    public async Task SendKeepWorkingAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.KeepWorking(), cancellationToken).ConfigureAwait(false);

    public async Task SendSetGrantAsync(string group, string grant, CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.SetGrant(group, grant), cancellationToken).ConfigureAwait(false);

    public async Task SendSessionResetAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.SessionReset(), cancellationToken).ConfigureAwait(false);

    public async Task SendDeclineScreenshotAsync(string callId, CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.DeclineScreenshot(callId), cancellationToken).ConfigureAwait(false);

    public async Task SendCaptureViewportAsync(string requestId, CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.CaptureViewport(requestId), cancellationToken).ConfigureAwait(false);

    public async Task SendAttachFileAsync(string requestId, string path, CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.AttachFile(requestId, path), cancellationToken).ConfigureAwait(false);

    public async Task SendClearAttachmentAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.ClearAttachment(), cancellationToken).ConfigureAwait(false);

    public async Task SendCaptureScreenshotAsync(string callId, CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.CaptureScreenshot(callId), cancellationToken).ConfigureAwait(false);

    public async Task SendApprovalResponseAsync(string approvalId, string decision, CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.ApprovalResponse(approvalId, decision), cancellationToken).ConfigureAwait(false);

    /// Sends a permission sheet's answer through whichever channel
    /// resolves that action: `capture_screenshot`/`decline_screenshot`
    /// for a screenshot sheet, or `approval_response` for reroute or
    /// scene mutation. An Always answer then sends the standing grant for
    /// that action's log group, after its one-shot decision, so a malformed
    /// or refused standing grant still cannot brick the decision.
    public async Task SendApprovalAnswerAsync(string approvalId, GrantAnswer answer, CancellationToken cancellationToken = default)
    {
        await SendApprovalResponseAsync(approvalId, answer.Allows ? "approved" : "denied", cancellationToken)
            .ConfigureAwait(false);
        await SendStandingGrantAsync(answer, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Capture or decline goes first, then any standing grant, mirroring the approval path.
    /// </summary>
    public async Task SendScreenshotAnswerAsync(string callId, GrantAnswer answer, CancellationToken cancellationToken = default)
    {
        await (answer.Allows
                ? SendCaptureScreenshotAsync(callId, cancellationToken)
                : SendDeclineScreenshotAsync(callId, cancellationToken))
            .ConfigureAwait(false);
        await SendStandingGrantAsync(answer, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Nothing is sent when the answer carries no standing-grant group; otherwise the grant's Id is
    /// sent for that group as its own line.
    /// </summary>
    private async Task SendStandingGrantAsync(GrantAnswer answer, CancellationToken cancellationToken)
    {
        if (answer.StandingGrantGroup is { } group)
        {
            await SendSetGrantAsync(group, answer.Grant.Id, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// These repeat the handshake's sync requests on demand over the current channel.
    /// </summary>
    public async Task SendSyncSessionAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.SyncSession(), cancellationToken).ConfigureAwait(false);

    public async Task SendSyncJournalAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.SyncJournal(), cancellationToken).ConfigureAwait(false);

    public async Task SendLogoutAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.Logout(), cancellationToken).ConfigureAwait(false);

    public async Task SendLoginAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.Login(), cancellationToken).ConfigureAwait(false);

    public async Task SendCancelLoginAsync(CancellationToken cancellationToken = default)
        => await Channel().WriteLineAsync(FrontendEvents.CancelLogin(), cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Completes for a state entered after the call even if it is left again immediately. WaitAsync
    /// throws TimeoutException or OperationCanceledException, and the shared completion stays
    /// registered until that state is next set.
    /// </summary>
    public async Task WaitForStateAsync(ConnectionState state, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        TaskCompletionSource? completion;
        lock (_stateLock)
        {
            if (_state == state)
            {
                return;
            }

            if (!_stateWaiters.TryGetValue(state, out completion))
            {
                completion = NewCompletionSource();
                _stateWaiters[state] = completion;
            }
        }
        await completion.Task.WaitAsync(timeout, cancellationToken).ConfigureAwait(false);
    }

    public async ValueTask DisposeAsync()
    {
        // The flag is set before taking the gate, so a ConnectAsync that gets the gate afterwards
        // sees it and returns.
        if (Interlocked.Exchange(ref _disposed, 1) == 1)
        {
            return;
        }
        RecoverySession? session;
        await _gate.WaitAsync().ConfigureAwait(false);
        try
        {
            session = _session;
            if (session is not null)
            {
                await session.StopAsync().ConfigureAwait(false);
                _session = null;
            }
            _channel = null;
            _connectedPipeName = null;
            // Calls SetState directly because Publish would drop a state that comes from no
            // session.
            SetState(ConnectionState.Disconnected);
        }
        finally
        {
            _gate.Release();
            _gate.Dispose();
        }
    }

    /// <summary>
    /// Read without a lock; a connection torn down between this read and the write makes the write
    /// fail instead.
    /// </summary>
    private LineChannel Channel()
        => _channel ?? throw new InvalidOperationException("No active channel.");

    /// <summary>
    /// Runs on the reader task. LastMessage is updated for every line, and lines that cannot be
    /// read as events reach only MessageReceived.
    /// </summary>
    private void HandleLine(RecoverySession session, ActiveConnection connection, string line)
    {
        LastMessage = line;
        if (!DownstreamEventReader.TryRead(line, out var evt) || evt is null)
        {
            MessageReceived?.Invoke(line);
            return;
        }

        if (evt.Type == "control/companion-detach")
        {
            // A detach raises no events; the loop ends once this connection closes and then
            // publishes WaitingForBlender.
            session.IntentionalDetach = true;
            return;
        }
        if (evt.Type == "control/unsupported" &&
            evt.Raw.TryGetProperty("verdict", out var verdict) &&
            verdict.ValueKind == JsonValueKind.String &&
            verdict.GetString() == "hard-kill")
        {
            // The flag is set before the state so Publish from the loop cannot replace
            // Unsupported; the event is still forwarded below.
            _hardUnsupported = true;
            _connectedPipeName = null;
            SetState(ConnectionState.Unsupported);
        }

        EventReceived?.Invoke(evt);
        if (!HandleTypedLifecycleMessage(line))
        {
            MessageReceived?.Invoke(line);
        }
        // Marked last, after JournalSnapshotReceived handlers have run, so subscribers hold the
        // journal before the loop publishes Connected.
        if (evt.Type == "control/journal-snapshot")
        {
            connection.MarkResynced();
        }
    }

    /// <summary>
    /// Parses the line again and returns true when a typed handler consumed it. Permission events
    /// are consumed with no typed event raised (EventReceived already fired), and a JsonException
    /// falls back to MessageReceived.
    /// </summary>
    private bool HandleTypedLifecycleMessage(string line)
    {
        if (!TryReadEventType(line, out var eventType))
        {
            return false;
        }

        try
        {
            if (eventType == "control/session-info")
            {
                using var document = JsonDocument.Parse(line);
                if (!TryReadSessionInfo(document.RootElement, out var projection))
                {
                    return false;
                }

                SessionInfoProjectionReceived?.Invoke(projection);
                if (projection.Session is not null)
                {
                    SessionInfoReceived?.Invoke(projection.Session);
                }
                return true;
            }

            if (eventType == "control/permissions")
            {
                return true;
            }

            if (eventType == "control/journal-snapshot")
            {
                var snapshot = JsonSerializer.Deserialize<ControlJournalSnapshotEvent>(line, SerializerOptions);
                if (snapshot is null)
                {
                    return false;
                }

                JournalSnapshotReceived?.Invoke(snapshot.Events.Select(SerializeSnapshotEvent).ToArray());
                return true;
            }
        }
        catch (JsonException)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// False when the root is not an object, has no type, or type is JSON null.
    /// </summary>
    private static bool TryReadEventType(string line, out string? eventType)
    {
        eventType = null;
        try
        {
            using var document = JsonDocument.Parse(line);
            if (document.RootElement.ValueKind != JsonValueKind.Object ||
                !document.RootElement.TryGetProperty("type", out var type))
            {
                return false;
            }

            eventType = type.GetString();
            return eventType is not null;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    /// <summary>
    /// JsonElement events keep their original text; anything else is re-serialized with the compact
    /// options.
    /// </summary>
    private static string SerializeSnapshotEvent(object evt)
    {
        if (evt is JsonElement json)
        {
            return json.GetRawText();
        }

        return JsonSerializer.Serialize(evt, SerializerOptions);
    }

    /// <summary>
    /// Only authState is required. For {"authState":"x"} the projection holds "x" with null reason,
    /// message and session, and session is read only when it is an object.
    /// </summary>
    private static bool TryReadSessionInfo(JsonElement root, out SessionInfoProjection? projection)
    {
        projection = null;
        if (!TryReadString(root, "authState", out var authState))
        {
            return false;
        }

        SessionInfo? session = null;
        if (root.TryGetProperty("session", out var sessionElement) && sessionElement.ValueKind == JsonValueKind.Object)
        {
            session = JsonSerializer.Deserialize<SessionInfo>(sessionElement.GetRawText(), SerializerOptions);
        }

        projection = new SessionInfoProjection(
            authState!,
            TryReadString(root, "authReason", out var authReason) ? authReason : null,
            TryReadString(root, "authMessage", out var authMessage) ? authMessage : null,
            session);
        return true;
    }

    /// <summary>
    /// Leaves value as an empty string on failure and returns true only for a property that is a
    /// JSON string.
    /// </summary>
    private static bool TryReadString(JsonElement root, string property, out string? value)
    {
        value = "";
        if (root.TryGetProperty(property, out var element) && element.ValueKind == JsonValueKind.String)
        {
            value = element.GetString() ?? "";
            return value is not null;
        }

        return false;
    }

    /// <summary>
    /// Repeated states are not filtered, so StateChanged can fire twice with the same value. The
    /// event is raised outside the lock so subscriber code never runs while holding it.
    /// </summary>
    private void SetState(ConnectionState state)
    {
        lock (_stateLock)
        {
            _state = state;
            if (_stateWaiters.Remove(state, out var completion))
            {
                completion.TrySetResult();
            }
        }
        StateChanged?.Invoke(state);
    }

    /// All continuations run off the publisher thread.
    private static TaskCompletionSource NewCompletionSource()
        => new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>
    /// Ties one target pipe to its cancellation, first-attempt signal, wake signal and loop task;
    /// Retained is true from creation until the loop ends or the session is stopped.
    /// </summary>
    private sealed class RecoverySession : IDisposable
    {
        private readonly CancellationTokenSource _cts = new();
        private readonly TaskCompletionSource _firstAttempt = NewCompletionSource();
        /// <summary>
        /// Replaced at each backoff; _wakePending remembers a Wake that comes before NextWake
        /// installs the next completion.
        /// </summary>
        private TaskCompletionSource _wake = NewCompletionSource();
        private int _wakePending;
        private Task _loop = Task.CompletedTask;

        public RecoverySession(string pipeName)
        {
            PipeName = pipeName;
            Retained = true;
        }

        public string PipeName { get; }
        public CancellationToken Token => _cts.Token;
        public bool IntentionalDetach { get; set; }
        public bool Retained { get; set; }
        public bool IsStopping { get; private set; }
        public ActiveConnection? Current { get; set; }
        public Task FirstAttemptSettled => _firstAttempt.Task;

        public void Start(Task loop) => _loop = loop;

        public void SettleFirstAttempt() => _firstAttempt.TrySetResult();

        public void Wake()
        {
            // The flag is written before the current completion is signalled, so either the
            // waiting backoff completes or the next NextWake sees the flag.
            Volatile.Write(ref _wakePending, 1);
            Volatile.Read(ref _wake).TrySetResult();
        }

        public Task NextWake()
        {
            var next = NewCompletionSource();
            Volatile.Write(ref _wake, next);
            if (Volatile.Read(ref _wakePending) == 1)
            {
                next.TrySetResult();
            }
            return next.Task;
        }

        public void ConsumeWake() => Volatile.Write(ref _wakePending, 0);

        /// <summary>
        /// Order matters: IsStopping first silences Publish, cancellation and Wake free the loop
        /// from its waits, settling releases ConnectAsync callers, and stopping Current completes
        /// Closed. Then the loop gets up to two seconds, with every error ignored.
        /// </summary>
        public async Task StopAsync()
        {
            IsStopping = true;
            _cts.Cancel();
            Wake();
            SettleFirstAttempt();
            var connection = Current;
            if (connection is not null)
            {
                await connection.StopAsync().ConfigureAwait(false);
            }
            try
            {
                await _loop.WaitAsync(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
            }
            catch (TimeoutException)
            {
            }
            catch
            {
            }
            Retained = false;
            Dispose();
        }

        public void Dispose() => _cts.Dispose();
    }

    /// <summary>
    /// One transport and its line channel. The linked token stops reading when the session is
    /// cancelled, and Closed completes on reader exit or StopAsync.
    /// </summary>
    private sealed class ActiveConnection : IDisposable
    {
        private readonly IDuplexTransport _transport;
        private readonly CancellationTokenSource _cts;
        private readonly TaskCompletionSource _closed = NewCompletionSource();
        private readonly TaskCompletionSource _resynced = NewCompletionSource();
        private Task? _reader;
        private int _stopped;

        public ActiveConnection(IDuplexTransport transport, CancellationToken token)
        {
            _transport = transport;
            Channel = new LineChannel(transport.Stream);
            _cts = CancellationTokenSource.CreateLinkedTokenSource(token);
        }

        public LineChannel Channel { get; }
        public Task Closed => _closed.Task;
        public Task Resynced => _resynced.Task;

        public void MarkResynced() => _resynced.TrySetResult();

        public void StartReading(Action<string> onLine)
        {
            _reader = Task.Run(() => ReadAsync(onLine));
        }

        public async Task StopAsync()
        {
            // Idempotent, because the recovery loop and RecoverySession.StopAsync can both stop
            // the same connection.
            if (Interlocked.Exchange(ref _stopped, 1) == 1)
            {
                return;
            }

            _cts.Cancel();
            // Disposing the channel, then the transport, unblocks a pending read; the reader then
            // gets up to one second to finish.
            await SafeDisposeAsync(Channel).ConfigureAwait(false);
            await SafeDisposeAsync(_transport).ConfigureAwait(false);
            if (_reader is not null)
            {
                try
                {
                    await _reader.WaitAsync(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
                }
                catch (TimeoutException)
                {
                }
                catch
                {
                }
                _reader = null;
            }
            Dispose();
            _closed.TrySetResult();
        }

        public void Dispose() => _cts.Dispose();

        /// <summary>
        /// A null line means end of stream. Cancellation, I/O and disposal errors end reading
        /// quietly; any other exception, including one from onLine, faults the reader task, and
        /// Closed is completed by the finally block either way.
        /// </summary>
        private async Task ReadAsync(Action<string> onLine)
        {
            try
            {
                while (!_cts.IsCancellationRequested)
                {
                    var line = await Channel.ReadLineAsync(_cts.Token).ConfigureAwait(false);
                    if (line is null)
                    {
                        break;
                    }
                    onLine(line);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                _closed.TrySetResult();
            }
        }
    }
}
