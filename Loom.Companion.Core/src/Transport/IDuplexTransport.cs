/*
 * Contract for an asynchronously disposable transport that connects with a timeout and a
 * cancellation token and exposes one Stream.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Loom.Companion.Core.Transport
{
    public interface IDuplexTransport : IAsyncDisposable
    {
        Task ConnectAsync(TimeSpan timeout, CancellationToken cancellationToken);
        Stream Stream { get; }
    }
}
