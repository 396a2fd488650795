/*
 * Loads two embedded TOML documents, a permission catalog and a set of settings-UI messages, into
 * immutable objects and checks every rule and cross-reference as it reads. Each Parse creates a
 * TomlReader tagged with the source name and turns the text into a root TomlTable. It then reads
 * sections in dependency order: scopes, then grants, then groups, then the status bar, so each
 * reference resolves against data that has already passed its checks. Every violation throws
 * PermissionsCatalogException prefixed with the source, so Parse either returns a fully checked
 * object or throws. Current on each type parses its embedded resource on first access through Lazy
 * and reuses the result.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using Markdig;
using Tomlyn;
using Tomlyn.Model;
using Tomlyn.Parsing;

namespace Loom.Companion.Core.Permissions;

/// <summary>
/// The permission model the browser plugin resolves every agent request against.
///
/// permissions.toml is the whole truth of tools, grants, and menus.
/// </summary>
public sealed partial class PermissionsCatalog
{
	/// <summary>
	/// Evaluates to "Loom.Companion.Core.Permissions.permissions.toml" and must equal the manifest
	/// resource name exactly, because ReadResource looks it up verbatim.
	/// </summary>
	public const string ResourceName = nameof(Loom) + "." + nameof(Companion) + "."
		+ nameof(Core) + "." + nameof(Permissions) + ".permissions.toml";

	/// <summary>
	/// Every scope, grant and group id must start with its prefix, and PrefixedId also rejects an
	/// id that is only the prefix.
	/// </summary>
	private const string ScopePrefix = "scope.";
	private const string GrantPrefix = "grant.";
	private const string GroupPrefix = "group.";
	/// <summary>
	/// Permission ids carry this prefix, and GroupForTool prepends it to a bare tool name before
	/// the lookup.
	/// </summary>
	private const string PermissionPrefix = "tool.";
	private const int MaxStatusBarEntries = 3;
	/// <summary>
	/// Grant wire values must be strictly greater than this, so no grant can share the value used
	/// for "ask".
	/// </summary>
	private const int AskValue = 0;

	/// <summary>
	/// Each status_bar icon table must hold a non-empty string under every key listed here, though
	/// only the segoe token becomes a glyph.
	/// </summary>
	private static readonly string[] IconVocabularies = ["blender", "segoe"];
	private static readonly Lazy<PermissionsCatalog> Embedded = new(LoadEmbedded);

	/// <summary>
	/// Both lookups are built once in the constructor from the parsed groups.
	/// </summary>
	private readonly Dictionary<string, PermissionGroup> _groupsById;
	private readonly Dictionary<string, PermissionGroup> _groupsByPermission;

	private PermissionsCatalog(
		string version,
		int major,
		IReadOnlyList<GrantScope> scopes,
		IReadOnlyList<Grant> grants,
		IReadOnlyList<PermissionGroup> groups,
		IReadOnlyList<StatusBarEntry> statusBar)
	{
		Version = version;
		Major = major;
		Scopes = scopes;
		Grants = grants;
		Groups = groups;
		StatusBar = statusBar;
		// ToDictionary throws on duplicate keys, but Parse has already rejected repeated group ids
		// and any permission listed by two groups, so these calls cannot collide.
		_groupsById = groups.ToDictionary(group => group.Id);
		_groupsByPermission = groups
			.SelectMany(group => group.Permissions.Select(permission => (permission, group)))
			.ToDictionary(pair => pair.permission, pair => pair.group);
	}

	/// <summary>The definition embedded in Loom.Companion.Core.</summary>
	public static PermissionsCatalog Current => Embedded.Value;

	public string Version { get; }

	public int Major { get; }

	public IReadOnlyList<GrantScope> Scopes { get; }

	/// <summary>The grants and their wire values, in catalog order.</summary>
	public IReadOnlyList<Grant> Grants { get; }

	/// <summary>The permission groups the management UI renders, in display order.</summary>
	public IReadOnlyList<PermissionGroup> Groups { get; }

	/// <summary>The status-bar chips, in display order; never more than three.</summary>
	public IReadOnlyList<StatusBarEntry> StatusBar { get; }

	/// <summary>The groups that are not hidden.</summary>
	public IReadOnlyList<PermissionGroup> VisibleGroups =>
		[.. Groups.Where(group => !group.Hidden)];

	/// <summary>The grants whose scope is not persistent.</summary>
	public IReadOnlyList<Grant> TransientGrants =>
		[.. Grants.Where(grant => !grant.IsPersistent)];

	public PermissionGroup? GroupById(string groupId) =>
		_groupsById.GetValueOrDefault(groupId);

	/// <summary>The group a tool belongs to, or null for a name no group judges.</summary>
	public PermissionGroup? GroupForTool(string toolName) =>
		_groupsByPermission.GetValueOrDefault(PermissionPrefix + toolName);

	/// <summary>
	/// Linear scan returning the first match, which is the only match because Parse enforces unique
	/// grant ids; it returns null for an unknown id.
	/// </summary>
	public Grant? GrantById(string grantId) =>
		Grants.FirstOrDefault(grant => grant.Id == grantId);

	/// <summary>
	/// Parses and validates a permissions.toml document, throwing a
	/// <see cref="PermissionsCatalogException"/> that names the violated rule for any
	/// unresolvable reference, unknown key, or value that falls outside its vocabulary.
	/// </summary>
	public static PermissionsCatalog Parse(string toml, string source)
	{
		var reader = new TomlReader(source);
		var root = reader.Document(toml);
		var version = reader.String(root, "version", "catalog");
		// Only the major part is kept as a number; for "2.5", Major is 2.
		var major = ParseMajor(reader, version);

		// Scopes are read first because ReadGrant resolves each grant's scope against this list.
		var scopes = reader.Tables(root, "scope", required: true)
			.Select(row => new GrantScope(
				reader.PrefixedId(row, ScopePrefix, "scope"),
				reader.Boolean(row, "persistent", "scope"))).ToList();
		Unique(reader, "scope", scopes.Select(scope => scope.Id));

		var grants = reader.Tables(root, "grant", required: true)
			.Select(row => ReadGrant(reader, row, scopes)).ToList();
		Unique(reader, "grant", grants.Select(grant => grant.Id));
		// Maps each wire value to the first grant using it; if grant.a and grant.b both use 1, the
		// failure names grant.b and grant.a.
		var values = new Dictionary<int, string>();
		foreach (var grant in grants)
		{
			if (!values.TryAdd(grant.Value, grant.Id))
			{
				reader.Fail(
					$"grant values must be unique: {grant.Id} and {values[grant.Value]} both use {grant.Value}");
			}
		}

		// Groups come after grants because ReadGroup resolves its grant ids against the finished
		// grant list.
		var groups = reader.Tables(root, "group", required: true)
			.Select(row => ReadGroup(reader, row, grants)).ToList();
		Unique(reader, "group", groups.Select(group => group.Id));
			// Each permission may belong to one group only, which gives GroupForTool a single
			// answer per tool.
			var permissionOwners = new Dictionary<string, string>();
			foreach (var group in groups)
			{
				foreach (var permission in group.Permissions)
				{
					if (!permissionOwners.TryAdd(permission, group.Id))
					{
						reader.Fail($"a permission id must appear in one group: {permission} is in "
							+ $"{permissionOwners[permission]} and {group.Id}");
					}
				}
			}
			// The status bar is read last because its entries point at groups.
			var statusBar = ReadStatusBar(reader, root, groups);
			return new PermissionsCatalog(version, major, scopes, grants, groups, statusBar);
		}

	private static PermissionsCatalog LoadEmbedded() =>
		Parse(TomlReader.ReadResource(typeof(PermissionsCatalog).Assembly, ResourceName), ResourceName);

	private static int ParseMajor(TomlReader reader, string version)
	{
		// The pattern accepts only digits, a dot and digits, so "2.5.1" and "v2" both fail.
		var match = VersionPattern().Match(version);
		if (!match.Success)
		{
			reader.Fail($"version must be MAJOR.MINOR, found '{version}'");
		}

		return int.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	private static Grant ReadGrant(TomlReader reader, TomlTable row, IReadOnlyList<GrantScope> scopes)
	{
		var id = reader.PrefixedId(row, GrantPrefix, "grant");
		var decision = reader.String(row, "decision", id) switch
		{
			"allow" => Decision.Allow,
			"deny" => Decision.Deny,
			var other => reader.Fail<Decision>($"{id}: decision must be allow or deny, found '{other}'"),
		};

		// Tomlyn yields TOML integers as long, and the range check makes the later int cast
		// lossless; for example, 0 or -1 fails and 3 passes.
		if (!row.TryGetValue("value", out var rawValue) || rawValue is not long value
			|| value <= AskValue || value > int.MaxValue)
		{
			return reader.Fail<Grant>($"{id}: value must be an integer above {AskValue}");
		}

		var scopeId = reader.String(row, "scope", id);
		// A scope id that is missing from the list fails here instead of producing a null scope.
		var scope = scopes.FirstOrDefault(candidate => candidate.Id == scopeId)
			?? reader.Fail<GrantScope>($"{id}: scope '{scopeId}' does not exist");

		return new Grant(
			id,
			decision,
			scope,
			(int)value,
			reader.String(row, "name", id),
			reader.String(row, "short_name", id));
	}

	private static PermissionGroup ReadGroup(TomlReader reader, TomlTable row, IReadOnlyList<Grant> grants)
	{
		var id = reader.PrefixedId(row, GroupPrefix, "group");
		var hidden = false;
		// hidden is optional and defaults to false, but if the key is present it must be a
		// boolean.
		if (row.TryGetValue("hidden", out var rawHidden))
		{
			hidden = rawHidden as bool? ?? reader.Fail<bool>($"{id}: hidden must be true or false");
		}

		// An empty permissions list passes Strings; only the grants list must be non-empty.
		var permissions = reader.Strings(row, "permissions", id);
		foreach (var permission in permissions.Where(
			permission => !permission.StartsWith(PermissionPrefix, StringComparison.Ordinal)))
		{
			reader.Fail($"{id}: permission ids start with '{PermissionPrefix}', found '{permission}'");
		}

		var grantIds = reader.Strings(row, "grants", id);
		if (grantIds.Count == 0)
		{
			reader.Fail($"{id}: a group must offer at least one grant");
		}

		// Keeps the order the row lists its grants in and fails on the first id that names no
		// grant.
		var offered = grantIds
			.Select(grantId => grants.FirstOrDefault(grant => grant.Id == grantId)
				?? reader.Fail<Grant>($"{id}: grant '{grantId}' does not exist"))
			.ToList();

		Grant? defaultGrant = null;
		// default is optional, but if present it must be one of this group's offered grants and
		// have a persistent scope.
		if (row.TryGetValue("default", out var rawDefault))
		{
			var defaultId = rawDefault as string ?? reader.Fail<string>($"{id}: default must be a grant id");
			defaultGrant = offered.FirstOrDefault(grant => grant.Id == defaultId)
				?? reader.Fail<Grant>($"{id}: default '{defaultId}' must be one of its grants");
			if (!defaultGrant.IsPersistent)
			{
				reader.Fail($"{id}: default {defaultId} must have a persistent scope");
			}
		}

		// A hidden group must offer exactly one grant, and that grant must be its default, so it
		// is persistent. A visible group with no default must offer at least one allow and one
		// deny grant. For example, a visible group offering only allow grants passes only if it
		// names a default.
		if (hidden)
		{
			if (offered.Count != 1 || defaultGrant != offered[0])
			{
				reader.Fail($"{id}: a hidden group offers exactly one grant, which is its default");
			}
		}
		else if (defaultGrant is null
			&& (!offered.Any(grant => grant.Decision == Decision.Allow)
				|| !offered.Any(grant => grant.Decision == Decision.Deny)))
		{
			reader.Fail($"{id}: a visible group without a default must offer at least one allow and one deny grant");
		}

		return new PermissionGroup(
			id,
			reader.String(row, "name", id),
			reader.String(row, "description", id),
			permissions,
			offered,
			defaultGrant,
			hidden);
	}

	private static List<StatusBarEntry> ReadStatusBar(
		TomlReader reader, TomlTable root, IReadOnlyList<PermissionGroup> groups)
	{
		// status_bar is optional; if absent, the catalog has no chips.
		var rows = reader.Tables(root, "status_bar", required: false);
		if (rows.Count > MaxStatusBarEntries)
		{
			reader.Fail($"the status bar lists at most {MaxStatusBarEntries} groups, found {rows.Count}");
		}

		var entries = new List<StatusBarEntry>();
		foreach (var row in rows)
		{
			// The group id is read first so every later message can name the entry.
			var groupId = reader.String(row, "group", "status_bar entry");
			var owner = $"status_bar {groupId} icon";
			if (!row.TryGetValue("icon", out var rawIcon) || rawIcon is not TomlTable icon)
			{
				return reader.Fail<List<StatusBarEntry>>($"status_bar {groupId}: icon must be a table");
			}

			// Reading each vocabulary makes a missing or blank icon key fail even though only
			// segoe is used afterwards.
			var glyphs = IconVocabularies.ToDictionary(
				vocabulary => vocabulary,
				vocabulary => reader.String(icon, vocabulary, owner));
			// Compared against entries already accepted, so the second listing of a group is the
			// one reported.
			if (entries.Any(entry => entry.Group.Id == groupId))
			{
				reader.Fail($"status_bar lists {groupId} twice");
			}

			var group = groups.FirstOrDefault(candidate => candidate.Id == groupId)
				?? reader.Fail<PermissionGroup>($"status_bar group '{groupId}' does not exist");
			if (group.Hidden)
			{
				reader.Fail($"status_bar group {groupId} must be visible");
			}

			entries.Add(new StatusBarEntry(group, SegoeGlyph(reader, groupId, glyphs["segoe"])));
		}

		return entries;
	}

	/// <summary>
	/// Exactly four hex digits always fit in one UTF-16 char; "0041", for example, parses to 0x41
	/// and returns "A".
	/// </summary>
	private static string SegoeGlyph(TomlReader reader, string groupId, string token)
	{
		if (!SegoeToken().IsMatch(token))
		{
			reader.Fail($"status_bar {groupId}: the segoe icon must be a four-digit hex "
				+ $"code point, found '{token}'");
		}

		return ((char)int.Parse(
			token, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture))
			.ToString();
	}

	/// <summary>
	/// Collects every repeated id, sorted, and reports them all at once; [b, a, b, a] fails with
	/// "repeated: [a, b]".
	/// </summary>
	private static void Unique(TomlReader reader, string kind, IEnumerable<string> ids)
	{
		var repeated = ids.GroupBy(id => id)
			.Where(group => group.Count() > 1)
			.Select(group => group.Key)
			.Order()
			.ToList();
		if (repeated.Count > 0)
		{
			reader.Fail(kind + " ids must be unique, repeated: [" + string.Join(", ", repeated) + "]");
		}
	}

	[GeneratedRegex(@"^(\d+)\.(\d+)$")]
	private static partial Regex VersionPattern();

	[GeneratedRegex(@"^[0-9A-Fa-f]{4}$")]
	private static partial Regex SegoeToken();
}

/// <summary>
/// Text the extension shows beside the permission data: the standing-rule section of the
/// settings UI and the tooltip a status-bar chip carries.
/// </summary>
public sealed partial class PermissionsMessages
{
	public const string ResourceName = nameof(Loom) + "." + nameof(Companion) + "."
		+ nameof(Core) + "." + nameof(Permissions) + ".messages.toml";

	/// <summary>
	/// Kept in sorted order, because Parse compares it against the sorted distinct placeholders
	/// found in the template.
	/// </summary>
	private static readonly string[] TooltipFields = ["grant", "group"];
	private static readonly Lazy<PermissionsMessages> Embedded = new(LoadEmbedded);

	/// <summary>
	/// Raw template; Tooltip fills its placeholders on each call.
	/// </summary>
	private readonly string _tooltip;

	private PermissionsMessages(string sectionTitle, string sectionDescription, string ask, string askShort, string tooltip)
	{
		SectionTitle = sectionTitle;
		SectionDescription = sectionDescription;
		Ask = ask;
		AskShort = askShort;
		_tooltip = tooltip;
	}

	public static PermissionsMessages Current => Embedded.Value;

	public string SectionTitle { get; }

	public string SectionDescription { get; }

	public string Ask { get; }

	public string AskShort { get; }

	/// <summary>
	/// Ordinal replacement of {group} first, then {grant}; every occurrence of each is filled.
	/// </summary>
	public string Tooltip(string groupName, string grantName) =>
		_tooltip.Replace("{group}", groupName, StringComparison.Ordinal)
			.Replace("{grant}", grantName, StringComparison.Ordinal);

	public static PermissionsMessages Parse(string toml, string source)
	{
		var reader = new TomlReader(source);
		var root = reader.Document(toml);
		// Both [section] and [standing] are required tables, even though only some of their keys
		// are read.
		var section = reader.Table(root, "section");
		var standing = reader.Table(root, "standing");

		var tooltip = reader.String(standing, "tooltip", "[standing]");
		// Captures brace-delimited names with no nested braces, dedupes and sorts them; "{group}:
		// {grant} {grant}" gives [grant, group] and passes, while "{group}" alone or "{name}"
		// fails.
		var fields = TemplateField().Matches(tooltip)
			.Select(match => match.Groups[1].Value).Distinct().Order().ToArray();
		if (!fields.SequenceEqual(TooltipFields))
		{
			reader.Fail("[standing] tooltip must use exactly the fields {group} and {grant}, found ["
				+ string.Join(", ", fields) + "]");
		}

		return new PermissionsMessages(
			reader.String(section, "title", "[section]"),
			reader.String(section, "description", "[section]"),
			reader.String(standing, "ask", "[standing]"),
			reader.String(standing, "ask_short", "[standing]"),
			tooltip);
	}

	private static PermissionsMessages LoadEmbedded() =>
		Parse(TomlReader.ReadResource(typeof(PermissionsMessages).Assembly, ResourceName), ResourceName);

	[GeneratedRegex(@"\{([^{}]*)\}")]
	private static partial Regex TemplateField();
}

/// <summary>
/// Wraps Tomlyn table access so every missing, mistyped or blank value fails with the same
/// source-prefixed exception.
/// </summary>
internal sealed class TomlReader
{
	private readonly string _source;

	public TomlReader(string source) => _source = source;

	/// <summary>
	/// Throws if the assembly has no resource under that exact name.
	/// </summary>
	public static string ReadResource(Assembly assembly, string resourceName)
	{
		using var stream = assembly.GetManifestResourceStream(resourceName)
			?? throw new PermissionsCatalogException($"{resourceName}: not embedded in {assembly.GetName().Name}");
		using var reader = new StreamReader(stream);
		return reader.ReadToEnd();
	}

	/// <summary>
	/// A TomlException from either the strict syntax pass or deserialization is rethrown as
	/// PermissionsCatalogException with the parser's message.
	/// </summary>
	public TomlTable Document(string toml)
	{
		try
		{
			var options = new TomlSerializerOptions { SourceName = _source };
			SyntaxParser.ParseStrict(toml, options, _source);
			return TomlSerializer.Deserialize<TomlTable>(toml, options)
				?? Fail<TomlTable>("not valid TOML: it has no root table");
		}
		catch (TomlException exception)
		{
			return Fail<TomlTable>("not valid TOML: " + exception.Message);
		}
	}

	/// <summary>
	/// Never returns; the caller's statements after it only run when the rule holds.
	/// </summary>
	public void Fail(string rule) => throw new PermissionsCatalogException($"{_source}: {rule}");

	/// <summary>
	/// The generic form lets a failure stand where a value is expected, such as after ?? or in a
	/// switch arm.
	/// </summary>
	public T Fail<T>(string rule) => throw new PermissionsCatalogException($"{_source}: {rule}");

	public TomlTable Table(TomlTable data, string key) =>
		data.TryGetValue(key, out var value) && value is TomlTable table
			? table
			: Fail<TomlTable>($"[{key}] table is required");

	/// <summary>
	/// Absent key: empty when optional, failure when required. A present key that is not an array
	/// of tables fails even when optional, and a required empty array also fails.
	/// </summary>
	public IReadOnlyList<TomlTable> Tables(TomlTable data, string key, bool required)
	{
		if (!data.TryGetValue(key, out var value))
		{
			return required
				? Fail<IReadOnlyList<TomlTable>>($"at least one [[{key}]] is required")
				: [];
		}

		if (value is not TomlTableArray table)
		{
			return Fail<IReadOnlyList<TomlTable>>($"[[{key}]] must be an array of tables");
		}

		return required && table.Count == 0
			? Fail<IReadOnlyList<TomlTable>>($"at least one [[{key}]] is required")
			: [.. table];
	}

	/// <summary>
	/// Rejects a missing key, a non-string value, and empty or whitespace-only text.
	/// </summary>
	public string String(TomlTable row, string key, string owner) =>
		row.TryGetValue(key, out var value) && value is string text && !string.IsNullOrWhiteSpace(text)
			? text
			: Fail<string>($"{owner}: {key} must be a non-empty string");

	public bool Boolean(TomlTable row, string key, string owner) =>
		row.TryGetValue(key, out var value) && value is bool flag
			? flag
			: Fail<bool>($"{owner}: {key} must be true or false");

	/// <summary>
	/// An empty array passes, but any non-string or empty-string item fails the whole list.
	/// </summary>
	public IReadOnlyList<string> Strings(TomlTable row, string key, string owner)
	{
		if (!row.TryGetValue(key, out var value) || value is not TomlArray array
			|| !array.All(item => item is string text && text.Length > 0))
		{
			return Fail<IReadOnlyList<string>>($"{owner}: {key} must be a list of ids");
		}

		return [.. array.Cast<string>()];
	}

	/// <summary>
	/// Case-sensitive prefix check: with "grant.", the id "grant.once" passes, while "grant." and
	/// "Grant.once" fail.
	/// </summary>
	public string PrefixedId(TomlTable row, string prefix, string kind)
	{
		var id = String(row, "id", kind);
		return id.StartsWith(prefix, StringComparison.Ordinal) && id != prefix
			? id
			: Fail<string>($"{kind} ids start with '{prefix}', found '{id}'");
	}
}

/// <summary>
/// Positional record; value equality compares all four strings.
/// </summary>
public sealed record StatusBarChip(string GroupId, string Glyph, string Text, string Tooltip);
