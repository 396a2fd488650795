/*
 * Kinds of ongoing activity, with None as the zero default value.
 */
namespace Loom.Companion.Core.Transcript;

public enum ProgressActivity
{
    None,
    Working,
    AwaitingApproval,
    AwaitingScreenshot,
    Stopping,
    Unknown,
}
