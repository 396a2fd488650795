/*
 * Four start actions: a message, an approval, a screenshot or keep-working.
 */
namespace Loom.Companion.Core.Transcript;

public enum StartAction
{
    Message,
    Approval,
    Screenshot,
    KeepWorking,
}
