namespace Loom.Companion.Core.Permissions;

/// <summary>
/// How long one <see cref="Grant"/> applies once the user picks it. A grant either
/// outlives the agent turn, which <see cref="Persistent"/> marks, or lasts a single
/// turn.
/// </summary>
/// <param name="Id">Stable slug for the scope.</param>
/// <param name="Persistent">Whether the grant is still in effect after the turn ends.</param>
public sealed record GrantScope(string Id, bool Persistent);

/// <summary>
/// One choice on offer for a <see cref="PermissionGroup"/>: the decision it
/// casts and how long that choice lasts.
/// </summary>
/// <param name="Id">Stable slug; the id a persistent grant is stored under.</param>
/// <param name="Decision">Whether the choice permits the action.</param>
/// <param name="Scope">How long the choice lasts.</param>
/// <param name="Value">The value of the grant.</param>
/// <param name="Name">Radio label shown in Session Settings.</param>
/// <param name="ShortName">Compact label for the status-bar menu.</param>
public sealed record Grant(
	string Id,
	Decision Decision,
	GrantScope Scope,
	int Value,
	string Name,
	string ShortName)
{
	/// <summary>
	/// Whether picking this grant is remembered past the agent turn, read off
	/// <see cref="Scope"/>.
	/// </summary>
	public bool IsPersistent => Scope.Persistent;
}
