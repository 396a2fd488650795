namespace Loom.Companion.Core.Permissions;

/// <summary>
/// What the user is asked to decide on before a gated tool runs: one
/// <see cref="PermissionGroup"/>'s name and description together with the
/// grants on offer.
/// </summary>
/// <param name="Group">
/// The group the prompted tool belongs to, or null for a title-only prompt.
/// </param>
/// <param name="Title">The header line of the prompt.</param>
/// <param name="Description">The paragraph under the header, or null for none.</param>
/// <param name="Grants">The answers on offer, in the order the UI renders them.</param>
public sealed record PermissionPrompt(
	PermissionGroup? Group,
	string Title,
	string? Description,
	IReadOnlyList<Grant> Grants)
{
	/// <summary>
	/// The prompt for a gated call. Known tools are asked as their group;
	/// anything else falls back to <paramref name="fallbackPrompt"/> with the
	/// catalog's transient grants.
	/// </summary>
	/// <param name="toolName">The tool being asked about, or null.</param>
	/// <param name="fallbackPrompt">The title for a tool the catalog does not know.</param>
	/// <param name="catalog">The catalog to resolve <paramref name="toolName"/> against.</param>
	public static PermissionPrompt For(string? toolName, string fallbackPrompt, PermissionsCatalog catalog)
	{
		// A null tool name skips the catalog lookup and goes straight to the fallback prompt.
		var group = toolName is not null ? catalog.GroupForTool(toolName) : null;

		// A group from the catalog brings its own name, description and grants; an unknown or null
		// tool gets only transient grants and a null group, so any answer to it has a null GroupId
		// and never files a standing grant.
		return group is not null
			? new PermissionPrompt(group, group.Name, group.Description, group.Grants)
			: new PermissionPrompt(null, fallbackPrompt, null, catalog.TransientGrants);
	}

	/// <summary>
	/// Records the user's answer as <paramref name="grant"/> under this prompt's
	/// group.
	/// </summary>
	public GrantAnswer Answer(Grant grant) => new(Group?.Id, grant);
}
