using System;
using System.Collections.Generic;
using System.Text;

namespace Loom.Companion.Core.Rendering;

/// <summary>
/// A single highlighted fragment of source text. A tokenized code block renders as one styled run
/// per token.
/// </summary>
public sealed record CodeToken(CodeTokenKind Kind, string Text);

/// <summary>
/// Lexes source text into styled <see cref="CodeToken"/> runs for the code block renderer.
///
/// <para>Python is the only highlight grammar. An explicit unsupported-language request or any lexer
/// failure renders the raw text as a single <see cref="CodeTokenKind.Plain"/> run.</para>
/// </summary>
public static class CodeHighlighter {
    /// <summary>The explicit-plain-text language name (fence tags like ```` ```text ```` or ```` ```plaintext ````).</summary>
    public const string PlainText = "text";

    /// <summary>
    /// Lookups are ordinal, so "true" or "NONE" stay plain.
    /// </summary>
    private static readonly HashSet<string> PythonKeywords = new(System.StringComparer.Ordinal) {
        "False", "None", "True", "and", "as", "assert", "async", "await", "break", "class",
        "continue", "def", "del", "elif", "else", "except", "finally", "for", "from", "global",
        "if", "import", "in", "is", "lambda", "nonlocal", "not", "or", "pass", "raise", "return",
        "try", "while", "with", "yield", "match", "case"
    };

    private static readonly HashSet<string> PythonBuiltins = new(System.StringComparer.Ordinal) {
        "abs", "all", "any", "bool", "bytes", "dict", "enumerate", "float", "frozenset", "getattr",
        "hasattr", "int", "isinstance", "issubclass", "len", "list", "map", "max", "min", "object",
        "open", "print", "range", "repr", "reversed", "round", "set", "setattr", "sorted", "str",
        "sum", "super", "tuple", "type", "zip", "Exception", "ValueError", "TypeError", "self"
    };

    /// <summary>
    /// Any run of these characters becomes one Operator token. For example, "**=" or "):" each form
    /// a single run.
    /// </summary>
    private const string OperatorChars = "+-*/%=<>!&|^~@.,:;()[]{}";

    /// <summary>
    /// Whether <paramref name="language"/> names a highlighted Python fence — ```` ```python ````,
    /// ```` ```py ````, or an unlabelled code block. An explicit unsupported language
    /// renders plain like the ```` ```text ```` contract.
    /// </summary>
    public static bool IsPython(string? language) =>
        language is null || language.Equals("python", System.StringComparison.OrdinalIgnoreCase) ||
            language.Equals("py", System.StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Lexes <paramref name="code"/> into styled tokens. For any unsupported explicit language, or if
    /// the lexer fails, the raw text is delivered as one <see cref="CodeTokenKind.Plain"/> token
    /// so the code block still renders as monospace text.
    /// </summary>
    public static IReadOnlyList<CodeToken> Tokenize(string? code, string? language = null) {
        // Null and empty input both give an empty list, not one empty Plain token.
        if (string.IsNullOrEmpty(code)) {
            return [];
        }

        if (!IsPython(language)) {
            return [new CodeToken(CodeTokenKind.Plain, code)];
        }

        // Any exception from the lexer is caught below, so this method never throws on non-empty
        // input.
        try {
            return TokenizePython(code);
        } catch {
            // Last-resort: a broken lexer must never raise into the renderer — the whole code body still
            // shows as one plain monospace run.
            return [new CodeToken(CodeTokenKind.Plain, code)];
        }
    }

    /// <summary>
    /// Maximal-munch Python lexer: keywords, builtins, numbers (including trailing type suffix like
    /// <c>42L</c> or <c>1.5j</c>), strings (single/double/triple, every <c>r|b|f|u</c> prefix), line
    /// and trailing <c>#</c> comments, and operator runs. Identifiers and whitespace coalesce into
    /// <see cref="CodeTokenKind.Plain"/> so the output stream stays short — one styled run per grammar
    /// element, one plain run per quiet stretch.
    /// </summary>
    private static List<CodeToken> TokenizePython(string code) {
        var tokens = new List<CodeToken>();
        var plain = new StringBuilder();

        void FlushPlain() {
            if (plain.Length > 0) {
                tokens.Add(new CodeToken(CodeTokenKind.Plain, plain.ToString()));
                plain.Clear();
            }
        }

        void Emit(CodeTokenKind kind, string text) {
            FlushPlain();
            tokens.Add(new CodeToken(kind, text));
        }

        int index = 0;
        while (index < code.Length) {
            char current = code[index];

            // Comments are tested before strings, so quotes inside a comment never start a string.
            // The newline is left for the next pass.
            if (current == '#') {
                int end = code.IndexOf('\n', index);
                end = end < 0 ? code.Length : end;
                Emit(CodeTokenKind.Comment, code[index..end]);
                index = end;
                continue;
            }

            // String literal, optionally prefixed with r, b, f or u.
            if (current == '"' || current == '\'' || IsStringPrefix(code, index, out _)) {
                int start = index;
                index = ConsumeString(code, index);
                Emit(CodeTokenKind.StringLiteral, code[start..index]);
                continue;
            }

            // A leading dot counts as a number only when a digit follows. For example, ".5" is a
            // Number, while "x.y" keeps "." as an operator.
            if (char.IsDigit(current) || (current == '.' && index + 1 < code.Length && char.IsDigit(code[index + 1]))) {
                int start = index;
                index = ConsumeNumber(code, index);
                Emit(CodeTokenKind.Number, code[start..index]);
                continue;
            }

            if (char.IsLetter(current) || current == '_') {
                int start = index;
                index = ConsumeIdentifier(code, index);
                string word = code[start..index];
                CodeTokenKind kind = PythonKeywords.Contains(word)
                    ? CodeTokenKind.Keyword
                    : PythonBuiltins.Contains(word) ? CodeTokenKind.Builtin : CodeTokenKind.Plain;
                // Plain identifiers go into the shared buffer, so consecutive names, spaces and
                // other characters merge into one Plain token.
                if (kind == CodeTokenKind.Plain) {
                    plain.Append(word);
                } else {
                    Emit(kind, word);
                }
                continue;
            }

            if (OperatorChars.Contains(current)) {
                int start = index;
                while (index < code.Length && OperatorChars.Contains(code[index])) {
                    index++;
                }

                Emit(CodeTokenKind.Operator, code[start..index]);
                continue;
            }

            // Whitespace, backslashes and any other characters outside the grammar are added to
            // the current plain run.
            plain.Append(current);
            index++;
        }

        FlushPlain();
        return tokens;
    }

    private static bool IsStringPrefix(string code, int index, out int quoteIndex) {
        quoteIndex = index;
        int position = index;
        int prefixLength = 0;
        // At most two prefix letters are accepted, in any case and any combination. "rb'" matches,
        // but "bar'" does not, because "a" is not a prefix letter.
        while (position < code.Length && prefixLength < 2 && "rbfuRBFU".Contains(code[position])) {
            position++;
            prefixLength++;
        }

        // The letters count as a prefix only when a quote immediately follows them. Otherwise they
        // lex as an ordinary identifier.
        bool matches = position > index && position < code.Length && (code[position] == '"' || code[position] == '\'');
        if (matches) {
            quoteIndex = position;
            return true;
        }

        return false;
    }

    private static int ConsumeString(string code, int index) {
        if (IsStringPrefix(code, index, out int postPrefix)) {
            index = postPrefix;
        }

        char quoteChar = code[index];
        // Three identical quotes select a triple delimiter. With '"""' the body runs until the
        // next '"""', and newlines are allowed inside it.
        bool tripleQuote = index + 2 < code.Length && code[index + 1] == quoteChar && code[index + 2] == quoteChar;
        var delimiter = tripleQuote ? new string(quoteChar, 3) : quoteChar.ToString();
        index += delimiter.Length;

        while (index < code.Length) {
            // A backslash skips the next character, so an escaped quote or an escaped newline
            // never ends the string. A trailing backslash at the end of the input is consumed by
            // the final increment instead.
            if (code[index] == '\\' && index + 1 < code.Length) {
                index += 2; // Skip the escaped char.
                continue;
            }

            // The newline is excluded from the token and lexed next. An unterminated triple-quoted
            // string runs to the end of the code.
            if (!tripleQuote && code[index] == '\n') {
                break; // Unterminated single-line string ends at the newline.
            }

            if (MatchesAt(code, index, delimiter)) {
                return index + delimiter.Length;
            }

            index++;
        }

        return index;
    }

    private static bool MatchesAt(string code, int index, string delimiter) =>
        index + delimiter.Length <= code.Length && code.AsSpan(index, delimiter.Length).SequenceEqual(delimiter);

    /// <summary>Consume a numeric literal with an optional decimal point and type suffix (<c>42L</c>, <c>1.5j</c>).</summary>
    private static int ConsumeNumber(string code, int index) {
        // Letters are swallowed too, so "0x1F", "1e5" and "42L" each form one token. Dots are not
        // limited either, so "1.2.3" is a single Number.
        while (index < code.Length && (char.IsLetterOrDigit(code[index]) || code[index] == '.' || code[index] == '_')) {
            index++;
        }

        return index;
    }

    /// <summary>Consume an identifier — keyword/builtin classification happens after this point.</summary>
    private static int ConsumeIdentifier(string code, int index) {
        while (index < code.Length && (char.IsLetterOrDigit(code[index]) || code[index] == '_')) {
            index++;
        }

        return index;
    }
}
