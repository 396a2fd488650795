/*
 * Checks the three embedded TOML resources and their parsers. The first test loads each through
 * Current and samples its content; the others hand Parse a small inline document with a source
 * name and assert the exception text, which names that source.
 */
using Loom.Companion.Core.Permissions;
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Core.Tests;

/// <summary>The three embedded TOML resources and their parsers' rules.</summary>
public sealed class ResourceTests
{
    [Fact]
    public void EmbeddedResources_LoadThroughCurrent()
    {
        var catalog = PermissionsCatalog.Current;
        // Each of these tool names must resolve to a permission group that offers at least one
        // persistent grant.
        foreach (var tool in new[] { "execute_code", "execute_query", "request_screenshot" })
        {
            var group = catalog.GroupForTool(tool);
            Assert.NotNull(group);
            Assert.NotEmpty(group.PersistentGrants);
        }
        // The transient grants must include both an allow and a deny decision.
        Assert.Contains(catalog.TransientGrants, grant => grant.Decision == Decision.Allow);
        Assert.Contains(catalog.TransientGrants, grant => grant.Decision == Decision.Deny);
        Assert.NotEmpty(catalog.StatusBar);

        Assert.Equal("Code: Ask", PermissionsMessages.Current.Tooltip("Code", "Ask"));
        Assert.NotEmpty(UserMessages.Current.PlanHeader(PlanLifecycle.Working, 1, 3));
        Assert.NotEmpty(UserMessages.Current.WorkingLogTitle(WorkingLogPhase.Finalize));
    }

    [Fact]
    public void PermissionsCatalog_RejectsAnUnknownScope()
    {
        const string toml = """
            version = "1.0"
            [[scope]]
            id = "scope.turn"
            persistent = false
            [[grant]]
            id = "grant.once"
            decision = "allow"
            value = 1
            scope = "scope.forever"
            name = "Once"
            short_name = "Once"
            """;

        // grant.once points at scope.forever while only scope.turn is declared, so parsing fails,
        // and the message is prefixed with the source name and then the grant id.
        var error = Assert.Throws<PermissionsCatalogException>(() => PermissionsCatalog.Parse(toml, "broken.toml"));
        Assert.Equal("broken.toml: grant.once: scope 'scope.forever' does not exist", error.Message);
    }

    [Fact]
    public void PermissionsMessages_RejectsATooltipWithoutBothFields()
    {
        const string toml = """
            [section]
            title = "t"
            description = "d"
            [standing]
            ask = "Ask"
            ask_short = "Ask"
            tooltip = "{group}"
            """;

        var error = Assert.Throws<PermissionsCatalogException>(() => PermissionsMessages.Parse(toml, "messages.toml"));
        // The parser requires a tooltip to use exactly {group} and {grant}; this one uses only
        // {group}, and the error lists the fields it found.
        Assert.Contains("tooltip must use exactly the fields {group} and {grant}, found [group]", error.Message);
    }

    [Fact]
    public void UserMessages_RejectsATemplateMissingAnArgument()
    {
        // Each template's placeholders are checked against the argument indices its key requires;
        // plan.working needs 0 and 1, so a template using only {0} is rejected.
        var error = Assert.Throws<UserMessageResourceException>(() => UserMessages.Parse("[plan]\nworking = \"{0} done\"\n", "messages.toml"));
        Assert.Equal("User message 'plan.working' in 'messages.toml' must use format arguments [0, 1] but uses [0].", error.Message);
    }
}
