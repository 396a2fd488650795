/*
 * Connects as a client to a named pipe on the local machine and exposes it as a duplex stream.
 * Stream throws until ConnectAsync succeeds.
 */
using System.IO.Pipes;

namespace Loom.Companion.Core.Transport;

public sealed class NamedPipeTransport : IDuplexTransport
{
    private readonly string _pipeName;
    private NamedPipeClientStream? _stream;

    public NamedPipeTransport(string pipeName)
    {
        _pipeName = NormalizePipeName(pipeName);
    }

    public Stream Stream
        => _stream ?? throw new InvalidOperationException("Pipe is not connected.");

    public async Task ConnectAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        var stream = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
        try
        {
            // The timeout is cut to whole milliseconds. On timeout, cancellation or any other
            // failure, the unconnected stream is disposed, the exception is rethrown and the
            // previous _stream stays unchanged.
            await stream.ConnectAsync((int)timeout.TotalMilliseconds, cancellationToken).ConfigureAwait(false);
        }
        catch
        {
            await stream.DisposeAsync().ConfigureAwait(false);
            throw;
        }

        _stream = stream;
    }

    public async ValueTask DisposeAsync()
    {
        if (_stream is not null)
        {
            await _stream.DisposeAsync().ConfigureAwait(false);
            _stream = null;
        }
    }

    private static string NormalizePipeName(string pipeName)
    {
        const string prefix = @"\\.\pipe\";
        // Strips the local pipe path prefix, ignoring case, so "\\.\pipe\foo" and "foo" name the
        // same pipe.
        return pipeName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
            ? pipeName[prefix.Length..]
            : pipeName;
    }
}
