/*
 * Two working-log phases, Plan and Finalize; Plan is the zero default.
 */
namespace Loom.Companion.Core.Transcript;

public enum WorkingLogPhase
{
    Plan,
    Finalize,
}
