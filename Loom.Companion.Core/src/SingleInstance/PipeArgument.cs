using System;
using System.Collections.Generic;
using System.Linq;

namespace Loom.Companion.Core.SingleInstance;

/// <summary>
/// Parses the <c>--pipe</c> argument the companion is launched with, and normalizes the pipe name.
///
/// <para>The argument accepts the <c>\\.\pipe\</c> prefix as well as the bare name.</para>
/// </summary>
public static class PipeArgument {
    private const string NamePrefix = "loom_ipc_";

    /// <summary>
    /// Parses a raw command line.
    /// </summary>
    public static bool TryParse(string arguments, out string pipeName) =>
        TryParse(SplitCommandLine(arguments), out pipeName);

    /// <summary>
    /// Only the first "--pipe" counts. If its value is missing or blank, the loop stops and returns
    /// false without looking for a later "--pipe".
    /// </summary>
    public static bool TryParse(IEnumerable<string> args, out string pipeName) {
        string[] arguments = [.. args];
        for (int index = 0; index < arguments.Length; index++) {
            if (!string.Equals(arguments[index], "--pipe", StringComparison.Ordinal)) {
                continue;
            }

            if (index + 1 >= arguments.Length || string.IsNullOrWhiteSpace(arguments[index + 1])) {
                break;
            }

            pipeName = Normalize(arguments[index + 1]);
            return true;
        }

        // On failure pipeName is the empty string, not null.
        pipeName = "";
        return false;
    }

    /// <summary>
    /// Normalizes to the bare <c>loom_ipc_…</c> name the companion listens on.
    ///
    /// <para>The platform prefix <c>\\.\pipe\</c> is stripped case-insensitively; a name without the
    /// <c>loom_ipc_</c> prefix gets it prepended.</para>
    /// </summary>
    private static string Normalize(string pipeName) {
        // A name given with this prefix comes back with only the prefix removed. Nothing else is
        // checked or added.
        const string PathPrefix = @"\\.\pipe\";
        if (pipeName.StartsWith(PathPrefix, StringComparison.OrdinalIgnoreCase)) {
            return pipeName[PathPrefix.Length..];
        }

        // The loom_ipc_ check is case-sensitive. For example, "abc" becomes "loom_ipc_abc", and
        // "loom_ipc_abc" is kept as it is.
        return pipeName.StartsWith(NamePrefix, StringComparison.Ordinal)
            ? pipeName
            : NamePrefix + pipeName;
    }

    /// <summary>
    /// Each quote toggles quoting and is dropped. So `--pipe "a b"` gives "--pipe" and "a b", while
    /// `""` yields no token at all. Backslashes are kept literally.
    /// </summary>
    private static IEnumerable<string> SplitCommandLine(string arguments) {
        // Minimal tokenizer that honors double quotes.
        var current = new List<char>();
        bool inQuotes = false;
        foreach (char ch in arguments) {
            if (ch == '"') {
                inQuotes = !inQuotes;
                continue;
            }

            if (char.IsWhiteSpace(ch) && !inQuotes) {
                if (current.Count > 0) {
                    yield return new string(current.ToArray());
                    current.Clear();
                }
            } else {
                current.Add(ch);
            }
        }

        // Flushes the last token, since the input need not end in whitespace. An unclosed quote
        // simply runs to the end.
        if (current.Count > 0) {
            yield return new string(current.ToArray());
        }
    }
}
