using System.IO;
using System.Text.Json;

namespace Loom.Companion.Core.Persistence;

/// <summary>
/// The companion exe's own window-state file: <c>window-placement.json</c> under the
/// platform's Local AppData (<c>%LOCALAPPDATA%</c> on Windows, <c>~/.local/share</c>
/// elsewhere), a flat string map read on restore, rewritten on save, and cleared on reset.
/// </summary>
public sealed class WindowStateStore
{
    /// <summary>Overrides the state directory, for tests.</summary>
    public const string DirectoryVariable = "LOOM_COMPANION_STATE_DIR";

    /// <summary>The file name inside the state directory.</summary>
    public const string FileName = "window-placement.json";

    private readonly string _directory;

    /// <summary>
    /// Opens a store over an explicit directory — the seam a test takes (never the shared
    /// host location), and the one <see cref="ResolveDirectory"/>'s output feeds.
    /// </summary>
    public WindowStateStore(string directory)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(directory);
        _directory = directory;
    }

    /// <summary>The file the store reads and writes.</summary>
    public string FilePath => Path.Combine(_directory, FileName);

    /// <summary>
    /// The real resolution: the explicit <see cref="DirectoryVariable"/> override when set,
    /// else the platform's Local AppData + <c>Loom/Companion</c> — exactly what
    /// <see cref="ResolveDirectory"/> does with the live values.
    /// </summary>
    public static WindowStateStore FromEnvironment()
    {
        return new WindowStateStore(
            ResolveDirectory(
                Environment.GetEnvironmentVariable(DirectoryVariable),
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)));
    }

    /// <summary>
    /// The resolution rule, pure for testability: the override directory verbatim when
    /// present, else <paramref name="localAppData"/>'s <c>Loom/Companion</c>
    /// (<c>%LOCALAPPDATA%\Loom\Companion</c> in the shipped environment).
    /// </summary>
    public static string ResolveDirectory(string? overrideDirectory, string localAppData)
    {
        // A whitespace-only override counts as unset and falls back to the Local AppData path.
        return string.IsNullOrWhiteSpace(overrideDirectory)
            ? Path.Combine(localAppData, "Loom", "Companion")
            : overrideDirectory;
    }

    /// <summary>
    /// Reads every string value ever persisted — unknown keys included, under the same
    /// ordinal vocabulary the file is written with. A missing file or malformed JSON is an
    /// empty map, the recoverable case (restore starts from defaults). Non-string values are
    /// dropped: every consumer reads strings, and they are rewritten on the next save.
    /// </summary>
    public IDictionary<string, object> Load()
    {
        var state = new Dictionary<string, object>(StringComparer.Ordinal);
        try
        {
            var text = File.ReadAllText(FilePath);
            // A file holding JSON null deserializes to null and is read as an empty map.
            foreach (var (key, value) in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text)
                ?? new Dictionary<string, JsonElement>())
            {
                // Numbers, booleans, arrays and objects are dropped here; only string values
                // survive the load.
                if (value.ValueKind == JsonValueKind.String && value.GetString() is { } stringValue)
                {
                    state[key] = stringValue;
                }
            }
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or JsonException)
        {
            // Other exception types are not caught and propagate to the caller.
            state.Clear();
        }

        return state;
    }

    /// <summary>
    /// Rewrites the whole file from <paramref name="state"/> — one emit, no debounce. Only
    /// string values are written; an I/O failure is swallowed as recoverable (the next save
    /// retries), since persistence must never take the companion down.
    /// </summary>
    public void Save(IDictionary<string, object> state)
    {
        ArgumentNullException.ThrowIfNull(state);
        var strings = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var (key, value) in state)
        {
            // Values that are not strings are skipped, so they are lost after the next save even
            // when they were present in memory.
            if (value is string text)
            {
                strings[key] = text;
            }
        }

        try
        {
            // Creates the directory each time, since the first save may happen before anything
            // exists under the state path.
            Directory.CreateDirectory(_directory);
            // The whole file is rewritten, so keys removed from the map disappear from disk.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(strings));
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
        }
    }
}
