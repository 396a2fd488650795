/*
 * Turns a stream into a newline-delimited UTF-8 text channel. Reads return one line at a time, and
 * writes end each line with "\n" and flush it at once. Neither side writes or detects a byte order
 * mark. Both leave the stream open, so DisposeAsync can close it last.
 */
using System.IO;
using System.Text;

namespace Loom.Companion.Core.Transport;

public sealed class LineChannel : IAsyncDisposable
{
    private readonly Stream _stream;
    private readonly StreamReader _reader;
    private readonly StreamWriter _writer;
    private readonly SemaphoreSlim _writeLock = new(1, 1);

    public LineChannel(Stream stream)
    {
        _stream = stream;
        _reader = new StreamReader(stream, Encoding.UTF8, detectEncodingFromByteOrderMarks: false, leaveOpen: true);
        _writer = new StreamWriter(stream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), leaveOpen: true)
        {
            NewLine = "\n",
            AutoFlush = true
        };
    }

    public async Task<string?> ReadLineAsync(CancellationToken cancellationToken)
        => await _reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);

    public async Task WriteLineAsync(string line, CancellationToken cancellationToken)
    {
        // Writers take turns, so concurrent callers cannot interleave partial lines. Reads take no
        // lock.
        await _writeLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await _writer.WriteLineAsync(line.AsMemory(), cancellationToken).ConfigureAwait(false);
            await _writer.FlushAsync(cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            _writeLock.Release();
        }
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            // Disposing the writer flushes it, which can fail once the peer has closed the stream.
            // Those errors are swallowed so the reader, stream and lock are still released.
            await _writer.DisposeAsync().ConfigureAwait(false);
        }
        catch (IOException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        finally
        {
            _reader.Dispose();
            await _stream.DisposeAsync().ConfigureAwait(false);
            _writeLock.Dispose();
        }
    }
}
