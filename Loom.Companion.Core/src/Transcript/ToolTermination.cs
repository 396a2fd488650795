/*
 * Ways a tool can end; None, the zero default, sits beside Stopped and Failed.
 */
namespace Loom.Companion.Core.Transcript;

public enum ToolTermination
{
    None,
    Stopped,
    Failed,
}
