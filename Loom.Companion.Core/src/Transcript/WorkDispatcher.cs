using System.IO;
using System.Threading.Tasks;

namespace Loom.Companion.Core.Transcript;

/// <summary>
/// Dispatches one <see cref="StartAction"/>: when the action was admitted, begins it in the
/// presentation and sends it. If the send fails, the operation is marked failed through the
/// reconcile callback.
/// </summary>
public sealed class WorkDispatcher {
    private readonly InteractionPresentation _presentation;
    private readonly System.Action<System.Action> _reconcile;

    public WorkDispatcher(InteractionPresentation presentation, System.Action<System.Action> reconcile) {
        _presentation = presentation;
        _reconcile = reconcile;
    }

    /// <summary>
    /// Forwards <paramref name="send"/> only when the action was admitted and the presentation began
    /// an operation for it. If <paramref name="send"/> faults, the operation is marked failed; transport
    /// failures (<see cref="System.InvalidOperationException"/>, <see cref="IOException"/>) end there,
    /// any other exception is rethrown.
    /// </summary>
    public async Task DispatchAsync(StartAction action, bool admitted, System.Func<Task> send) {
        if (!admitted) {
            return;
        }
        // A null handle means the presentation began no operation, so nothing is sent and there is
        // nothing to fail later.
        long? handle = _presentation.BeginAction(action);
        if (handle is not { } operation) {
            return;
        }
        try {
            // With ConfigureAwait(false) the code after this await may run on a thread other than
            // the caller's.
            await send().ConfigureAwait(false);
        } catch (System.Exception exception) {
            // The presentation change goes through _reconcile rather than being applied here. This
            // runs for every exception, so the operation is marked failed before any rethrow.
            _reconcile(() => _presentation.FailAction(operation));
            // Only InvalidOperationException and IOException are swallowed. Any other exception
            // still reaches the caller after the operation is marked failed.
            if (!IsTransportFailure(exception)) {
                throw;
            }
        }
    }

    private static bool IsTransportFailure(System.Exception exception) =>
        exception is System.InvalidOperationException or IOException;
}
