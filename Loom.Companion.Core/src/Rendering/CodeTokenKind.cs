/*
 * Categories a code highlighter can assign to tokens; Plain is the zero default.
 */
using Markdig;

namespace Loom.Companion.Core.Rendering
{
    public enum CodeTokenKind
    {
        Plain,
        Keyword,
        Builtin,
        StringLiteral,
        Comment,
        Number,
        Operator
    }
}
