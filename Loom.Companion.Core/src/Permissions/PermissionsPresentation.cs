using System.Collections.Generic;
using System.Linq;

namespace Loom.Companion.Core.Permissions;

/// <summary>One standing grant an admin may clamp a group to, with the id sent on the wire (<c>null</c> — the Ask option — for clearing the standing grant).</summary>
public sealed record StandingGrantOption(string? GrantId, string Name);

/// <summary>One catalogue group as rendered in the settings list: its options in <see cref="Options"/> (Ask, then each persistent grant of the group) and the index of the option matching the daemon's standing grant (-1 when none matches).</summary>
public sealed record PermissionSetting(PermissionGroup Group, IReadOnlyList<StandingGrantOption> Options, int SelectedIndex);

/// <summary>
/// The pure projection from catalogue + daemon standing grants to the permissions UI: the chips in the status bar and the rows in the settings popup. A group the daemon holds no standing entry for is hidden entirely; a chip is also hidden when the standing id is not in the catalogue.
/// </summary>
public static class PermissionsPresentation
{
    /// <summary>The status-bar chips, in the catalogue's status-bar order.</summary>
    public static IReadOnlyList<StatusBarChip> Chips(PermissionsCatalog catalog, PermissionsMessages messages, IReadOnlyDictionary<string, string?> standing)
    {
        var chips = new List<StatusBarChip>();
        foreach (var entry in catalog.StatusBar)
        {
            if (!TryStanding(catalog, standing, entry.Group, out var grant))
                continue;
            // With no grant, the chip label and tooltip fall back to the Ask texts.
            chips.Add(new StatusBarChip(entry.Group.Id, entry.Glyph, grant?.ShortName ?? messages.AskShort, messages.Tooltip(entry.Group.Name, grant?.Name ?? messages.Ask)));
        }
        return chips;
    }

    /// <summary>The settings popup rows, in catalogue display order.</summary>
    public static IReadOnlyList<PermissionSetting> Settings(PermissionsCatalog catalog, PermissionsMessages messages, IReadOnlyDictionary<string, string?> standing)
    {
        var settings = new List<PermissionSetting>();
        foreach (var group in catalog.VisibleGroups)
        {
            // A null dictionary or a group with no standing entry yields no row, so the popup
            // lists only the groups the daemon reports.
            if (standing == null || !standing.TryGetValue(group.Id, out var grantId))
                continue;
            // Ask always comes first, so the persistent grants start at index 1.
            var options = new List<StandingGrantOption> { new(null, messages.Ask) };
            options.AddRange(group.PersistentGrants.Select(grant => new StandingGrantOption(grant.Id, grant.Name)));
            // FindIndex gives -1 when the standing id is not among the group's persistent grants,
            // so the row shows no selection but stays listed, unlike the chip. A null standing id
            // matches the Ask option at index 0.
            settings.Add(new PermissionSetting(group, options, options.FindIndex(option => option.GrantId == grantId)));
        }
        return settings;
    }

    /// <summary>The group's standing catalogue grant (null for the Ask option); false when the group has no standing entry or its standing id is not in the catalogue — the group then shows nothing.</summary>
    private static bool TryStanding(PermissionsCatalog catalog, IReadOnlyDictionary<string, string?> standing, PermissionGroup group, out Grant? grant)
    {
        grant = null;
        if (standing == null || !standing.TryGetValue(group.Id, out var grantId))
            return false;
        // A null standing id is the Ask option: the group still shows, with no grant.
        if (grantId == null)
            return true;
        // A standing id the catalogue does not know returns false, so the chip is hidden rather
        // than shown with a made-up name.
        grant = catalog.GrantById(grantId);
        return grant != null;
    }
}
