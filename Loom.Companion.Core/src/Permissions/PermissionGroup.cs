namespace Loom.Companion.Core.Permissions;

/// <summary>
/// One permission group as the catalog declares it: the permissions it covers,
/// the choices on offer, and the default choice.
/// </summary>
public sealed record PermissionGroup(
	string Id,
	string Name,
	string Description,
	IReadOnlyList<string> Permissions,
	IReadOnlyList<Grant> Grants,
	Grant Default,
	bool Hidden)
{
	/// <summary>
	/// The choices that outlive the turn, in declaration order.
	/// </summary>
	public IReadOnlyList<Grant> PersistentGrants
		=> [.. Grants.Where(grant => grant.IsPersistent)];
}
