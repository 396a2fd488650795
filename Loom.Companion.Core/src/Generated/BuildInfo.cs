/*
 * Holds the build's source commit hash as a compile-time constant string.
 */
namespace Loom.Companion.Core.Generated
{
    public static class BuildInfo
    {
        public const string GitSha = "a04199e";
    }
}
