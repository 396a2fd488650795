using Loom.Companion.Core.Permissions;

namespace Loom.Companion.Core.Presentation;

/// <summary>One permission answer routed up from a PermissionCard child: which target it applies to and
/// the yes/no-plus-remember answer the user gave.</summary>
public sealed record PermissionAnswer(PermissionTarget Target, GrantAnswer Answer);
