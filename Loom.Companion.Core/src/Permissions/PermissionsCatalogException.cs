namespace Loom.Companion.Core.Permissions;

/// <summary>
/// <c>permissions.toml</c> could not be parsed or failed a structural rule.
/// </summary>
public sealed class PermissionsCatalogException(string message) : Exception(message);
