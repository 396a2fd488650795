namespace Loom.Companion.Core.Permissions;

/// <summary>
/// What the user decided on a <see cref="PermissionPrompt"/>: which
/// <see cref="Grant"/> they picked.
/// </summary>
/// <param name="GroupId">
/// The id of the <see cref="PermissionGroup"/> <paramref name="Grant"/> belongs to,
/// or null for a title-only prompt.
/// </param>
/// <param name="Grant">The chosen grant.</param>
public sealed record GrantAnswer(string? GroupId, Grant Grant)
{
	/// <summary>
	/// Whether the answer permits the action.
	/// </summary>
	public bool Allows => Grant.Decision == Decision.Allow;

	/// <summary>
	/// The group to file a standing grant under, or null when there is nothing
	/// to file. Non-null only when the chosen grant
	/// <see cref="Grant.IsPersistent">outlives the agent turn</see>.
	/// </summary>
	public string? StandingGrantGroup => Grant.IsPersistent ? GroupId : null;
}
