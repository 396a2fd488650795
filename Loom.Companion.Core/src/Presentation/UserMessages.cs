using System.CodeDom.Compiler;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Loom.Companion.Core.Transcript;
using Tomlyn;
using Tomlyn.Model;
using Tomlyn.Parsing;

namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Every sentence one of the companion's windows shows, externalized:
/// <c>UserMessages.messages.toml</c>, embedded as a resource so the shipped artifact is one
/// self-contained exe. The TOML file is <b>exhaustive</b> — <see cref="Current"/> loads every
/// key into the enums and <b>throws</b> when one is absent, not a nonempty string, or a key's
/// format arguments differ from their contract.
/// </summary>
public sealed partial class UserMessages
{
    /// <summary>The manifest name of the embedded copy.</summary>
    public const string ResourceName = "Loom.Companion.Core.UserMessages.messages.toml";

    // The message table, typed (typed keys, never raw strings, so a call site
    // cannot misspell a key). The TOML sections are asserted by the parser below.
    private enum PlanStepMessage
    {
        NotReached,
    }

    private enum ToolGroupMessage
    {
        Header,
    }

    private enum ToolOutputMessage
    {
        Header,
    }

    private enum SettingsMessage
    {
        Title,
        OpenTooltip,
    }

    private enum PermissionCardMessage
    {
        Title,
        ShowDetails,
        HideDetails,
    }

    /// <summary>The <c>(0, 1)</c> completed-and-total argument shape every plan header shares.</summary>
    private static readonly int[] PlanArguments = [0, 1];

    /// <summary>The <c>(0)</c> count argument shape.</summary>
    private static readonly int[] CountArgument = [0];

    /// <summary>The <c>(0)</c> name argument shape.</summary>
    private static readonly int[] NameArgument = [0];

    /// <summary>The <c>(0, 1)</c> name-and-count argument shape.</summary>
    private static readonly int[] HeaderArguments = [0, 1];

    /// <summary>The embedded message file, parsed once and shared by every window.</summary>
    private static readonly Lazy<UserMessages> Embedded = new(LoadEmbedded);

    /// <summary><c>plan_header</c>, by lifecycle — <c>{0}</c> the completed count, <c>{1}</c> the total.</summary>
    private readonly IReadOnlyDictionary<PlanLifecycle, string> _planHeaders;

    /// <summary><c>tool_status</c> — a tool call's status label.</summary>
    private readonly IReadOnlyDictionary<ToolStatusKind, string> _toolStatuses;

    /// <summary>The end-of-turn interaction sentences.</summary>
    private readonly IReadOnlyDictionary<InteractionMessage, string> _interaction;

    /// <summary><c>tool_group</c> — <c>{0}</c> the tool name, <c>{1}</c> the call count.</summary>
    private readonly IReadOnlyDictionary<ToolGroupMessage, string> _toolGroup;

    /// <summary>The status detail of a step the turn never reached.</summary>
    private readonly IReadOnlyDictionary<PlanStepMessage, string> _planStep;

    /// <summary><c>working_log</c> — the two synthesized progress items' titles.</summary>
    private readonly IReadOnlyDictionary<WorkingLogPhase, string> _workingLogs;

    /// <summary><c>tool_output</c> — the boundary between the call line and its result.</summary>
    private readonly IReadOnlyDictionary<ToolOutputMessage, string> _toolOutput;

    /// <summary><c>settings</c> — the settings window's title and the trigger's tooltip.</summary>
    private readonly IReadOnlyDictionary<SettingsMessage, string> _settings;

    /// <summary><c>permission_outcome</c> — the card's three resolutions.</summary>
    private readonly IReadOnlyDictionary<PermissionOutcome, string> _permissionOutcomes;

    /// <summary><c>permission_card</c> — <c>{0}</c> the permission group's name in the title.</summary>
    private readonly IReadOnlyDictionary<PermissionCardMessage, string> _permissionCard;

    private UserMessages(
        IReadOnlyDictionary<PlanLifecycle, string> planHeaders,
        IReadOnlyDictionary<ToolStatusKind, string> toolStatuses,
        IReadOnlyDictionary<InteractionMessage, string> interaction,
        IReadOnlyDictionary<ToolGroupMessage, string> toolGroup,
        IReadOnlyDictionary<PlanStepMessage, string> planStep,
        IReadOnlyDictionary<WorkingLogPhase, string> workingLogs,
        IReadOnlyDictionary<ToolOutputMessage, string> toolOutput,
        IReadOnlyDictionary<SettingsMessage, string> settings,
        IReadOnlyDictionary<PermissionOutcome, string> permissionOutcomes,
        IReadOnlyDictionary<PermissionCardMessage, string> permissionCard)
    {
        _planHeaders = planHeaders;
        _toolStatuses = toolStatuses;
        _interaction = interaction;
        _toolGroup = toolGroup;
        _planStep = planStep;
        _workingLogs = workingLogs;
        _toolOutput = toolOutput;
        _settings = settings;
        _permissionOutcomes = permissionOutcomes;
        _permissionCard = permissionCard;
    }

    /// <summary>The interface language's messages — every window shares the one loaded set.</summary>
    public static UserMessages Current => Embedded.Value;

    /// <summary>The plan layout's count header, for a run's lifecycle.</summary>
    public string PlanHeader(PlanLifecycle lifecycle, int completed, int total)
    {
        // Templates are validated with the invariant culture but formatted with the current
        // culture, so separators in numbers can differ between cultures.
        return string.Format(CultureInfo.CurrentCulture, _planHeaders[lifecycle], completed, total);
    }

    /// <summary>A tool call's status label.</summary>
    public string ToolStatus(ToolStatusKind kind)
    {
        return _toolStatuses[kind];
    }

    /// <summary>A tool group's header label — tool name plus call count.</summary>
    public string ToolGroupHeader(string name, int count)
    {
        return string.Format(CultureInfo.CurrentCulture, _toolGroup[ToolGroupMessage.Header], name, count);
    }

    /// <summary>The status detail every plan section gives a step the run ended without reaching.</summary>
    public string PlanStepNotReached => _planStep[PlanStepMessage.NotReached];

    /// <summary>A synthesized working-log item's title.</summary>
    public string WorkingLogTitle(WorkingLogPhase phase)
    {
        return _workingLogs[phase];
    }

    /// <summary>The boundary between the call line and its result in every tool row.</summary>
    public string ToolOutputHeader => _toolOutput[ToolOutputMessage.Header];

    /// <summary>The settings window's title.</summary>
    public string SettingsTitle => _settings[SettingsMessage.Title];

    /// <summary>The gear trigger's tooltip.</summary>
    public string OpenSettingsTooltip => _settings[SettingsMessage.OpenTooltip];

    /// <summary>A resolved permission card's outcome label.</summary>
    public string PermissionOutcomeLabel(PermissionOutcome outcome)
    {
        return _permissionOutcomes[outcome];
    }

    /// <summary>The permission card's title — names the permission group being asked about.</summary>
    public string PermissionRequestTitle(string groupName)
    {
        return string.Format(CultureInfo.CurrentCulture, _permissionCard[PermissionCardMessage.Title], groupName);
    }

    /// <summary>The permission card's disclosure link, in its closed state.</summary>
    public string ShowPermissionDetails => _permissionCard[PermissionCardMessage.ShowDetails];

    /// <summary>The permission card's disclosure link, in its open state.</summary>
    public string HidePermissionDetails => _permissionCard[PermissionCardMessage.HideDetails];

    /// <summary>The end-of-turn state where a companion stop interrupted the run.</summary>
    public string StoppedByUser => _interaction[InteractionMessage.StoppedByUser];

    /// <summary>The waiting-help end-of-turn state.</summary>
    public string WaitingHelp => _interaction[InteractionMessage.WaitingHelp];

    /// <summary>The keep-working sentence.</summary>
    public string KeepWorking => _interaction[InteractionMessage.KeepWorking];

    /// <summary>The sentence for an action an error blocked.</summary>
    public string ActionBlockedByError => _interaction[InteractionMessage.ActionBlockedByError];

    /// <summary>
    /// The waiting state for requested user actions: the singular sentence for one, else the
    /// plural sentence with <c>{0}</c> the count.
    /// </summary>
    public string Waiting(int count)
    {
        // Zero takes the plural branch, so waiting_many is shown with 0.
        return count == 1
            ? _interaction[InteractionMessage.WaitingOne]
            : string.Format(CultureInfo.CurrentCulture, _interaction[InteractionMessage.WaitingMany], count);
    }

    /// <summary>
    /// Parses an exhaustive message document and enforces its load-time contract: every
    /// section's keys present, a nonempty string each, a valid format string, and format
    /// arguments identical to the key's contract. A parse failure or a missing key is a
    /// <see cref="UserMessageResourceException"/> — never a fallback string.
    /// </summary>
    /// <param name="toml">The document text.</param>
    /// <param name="source">The document's name, for the exception message.</param>
    public static UserMessages Parse(string toml, string source)
    {
        TomlTable root;
        try
        {
            var options = new TomlSerializerOptions { SourceName = source };
            // The strict syntax pass runs first so a malformed document is reported as a
            // TomlException here instead of surfacing from deserialization.
            SyntaxParser.ParseStrict(toml, options, source, true);
            root = TomlSerializer.Deserialize<TomlTable>(toml, options)
                ?? throw new UserMessageResourceException(
                    $"User message resource '{source}' is not valid TOML: it has no root table.");
        }
        catch (TomlException exception)
        {
            // Converts every parser failure into the one resource exception type, with the source
            // name, so callers handle a single failure kind.
            throw new UserMessageResourceException(
                $"User message resource '{source}' is not valid TOML: {exception.Message}");
        }

        // Each key mapping must list every member of its enum; a member left out has no entry and
        // its accessor throws KeyNotFoundException at call time instead of at load.
        var planHeaders = Section(root, source, "plan", new Dictionary<PlanLifecycle, string>
        {
            [PlanLifecycle.Working] = "working",
            [PlanLifecycle.Waiting] = "waiting",
            [PlanLifecycle.Stopped] = "stopped",
            [PlanLifecycle.Completed] = "completed",
        }, _ => PlanArguments);
        var toolStatuses = Section(root, source, "tool_status", new Dictionary<ToolStatusKind, string>
        {
            [ToolStatusKind.Running] = "running",
            [ToolStatusKind.Done] = "done",
            [ToolStatusKind.Stopped] = "stopped",
            [ToolStatusKind.Error] = "error",
            [ToolStatusKind.Stopping] = "stopping",
        }, _ => []);
        // Only waiting_many takes {0}; waiting_one must contain no format items, since Waiting
        // returns it unformatted.
        var interaction = Section(root, source, "interaction", new Dictionary<InteractionMessage, string>
        {
            [InteractionMessage.StoppedByUser] = "stopped_by_user",
            [InteractionMessage.WaitingOne] = "waiting_one",
            [InteractionMessage.WaitingMany] = "waiting_many",
            [InteractionMessage.WaitingHelp] = "waiting_help",
            [InteractionMessage.KeepWorking] = "keep_working",
            [InteractionMessage.ActionBlockedByError] = "action_blocked_by_error",
        }, key => key == InteractionMessage.WaitingMany ? CountArgument : []);
        var toolGroup = Section(root, source, "tool_group", new Dictionary<ToolGroupMessage, string>
        {
            [ToolGroupMessage.Header] = "header",
        }, _ => HeaderArguments);
        var planStep = Section(root, source, "plan_step", new Dictionary<PlanStepMessage, string>
        {
            [PlanStepMessage.NotReached] = "not_reached",
        }, _ => []);
        var workingLogs = Section(root, source, "working_log", new Dictionary<WorkingLogPhase, string>
        {
            [WorkingLogPhase.Plan] = "planning",
            [WorkingLogPhase.Finalize] = "summarizing",
        }, _ => []);
        var toolOutput = Section(root, source, "tool_output", new Dictionary<ToolOutputMessage, string>
        {
            [ToolOutputMessage.Header] = "header",
        }, _ => []);
        var settings = Section(root, source, "settings", new Dictionary<SettingsMessage, string>
        {
            [SettingsMessage.Title] = "title",
            [SettingsMessage.OpenTooltip] = "open_tooltip",
        }, _ => []);
        var permissionOutcomes = Section(root, source, "permission_outcome", new Dictionary<PermissionOutcome, string>
        {
            [PermissionOutcome.Allowed] = "allowed",
            [PermissionOutcome.Denied] = "denied",
            [PermissionOutcome.Stopped] = "stopped",
        }, _ => []);
        var permissionCard = Section(root, source, "permission_card", new Dictionary<PermissionCardMessage, string>
        {
            [PermissionCardMessage.Title] = "title",
            [PermissionCardMessage.ShowDetails] = "show_details",
            [PermissionCardMessage.HideDetails] = "hide_details",
        }, key => key == PermissionCardMessage.Title ? NameArgument : []);
        return new UserMessages(
            planHeaders, toolStatuses, interaction, toolGroup, planStep,
            workingLogs, toolOutput, settings, permissionOutcomes, permissionCard);
    }

    private static UserMessages LoadEmbedded()
    {
        // A missing resource is raised as the same exception type as a bad document, so a build
        // without the embedded file fails on first use of Current.
        using var stream = typeof(UserMessages).Assembly.GetManifestResourceStream(ResourceName)
            ?? throw new UserMessageResourceException(
                $"User message resource '{ResourceName}' is not embedded in {typeof(UserMessages).Assembly.GetName().Name}.");
        using var reader = new StreamReader(stream);
        return Parse(reader.ReadToEnd(), ResourceName);
    }

    private static Dictionary<TKey, string> Section<TKey>(
        TomlTable root,
        string source,
        string section,
        IReadOnlyDictionary<TKey, string> keys,
        Func<TKey, int[]> argumentsFor)
        where TKey : notnull
    {
        // A section that exists but is a value rather than a table is treated as missing.
        if (!root.TryGetValue(section, out var raw) || raw is not TomlTable table)
        {
            throw new UserMessageResourceException($"User message resource '{source}' has no '{section}' section.");
        }

        var values = new Dictionary<TKey, string>();
        // Keys absent from the mapping are never read, so extra keys in the TOML section are
        // ignored rather than rejected.
        foreach (var (key, name) in keys)
        {
            var qualified = $"{section}.{name}";
            // A key that is present but holds a number, table or whitespace-only text fails the
            // same way as an absent key.
            if (!table.TryGetValue(name, out var value) || value is not string text || string.IsNullOrWhiteSpace(text))
            {
                throw new UserMessageResourceException($"User message resource '{source}' has no nonempty string '{qualified}'.");
            }

            var arguments = FormatArguments(text, source, qualified);
            var contract = argumentsFor(key);
            // The match is exact in both directions: a template that drops a required argument
            // fails just as one that adds an unexpected index does.
            if (!arguments.SequenceEqual(contract))
            {
                throw new UserMessageResourceException(
                    $"User message '{qualified}' in '{source}' must use format arguments [{string.Join(", ", contract)}] " +
                    $"but uses [{string.Join(", ", arguments)}].");
            }

            values[key] = text;
        }

        return values;
    }

    /// <summary>
    /// The format items a template uses, as a sorted set. <c>{{</c>/<c>}}</c> are literal
    /// braces and carry no items; an item with a format specifier (<c>{0:N0}</c>) still
    /// names its index by its leading digits.
    /// </summary>
    private static int[] FormatArguments(string text, string source, string qualified)
    {
        try
        {
            // A ten-slot null argument array lets every index 0 to 9 format without an argument
            // error, so only malformed templates throw here; an index of 10 or more also fails and
            // is reported as invalid.
            _ = string.Format(CultureInfo.InvariantCulture, text, new object?[10]);
        }
        catch (FormatException exception)
        {
            throw new UserMessageResourceException(
                $"User message '{qualified}' in '{source}' is not a valid format string: {exception.Message}");
        }

        // Escaped braces are stripped first so "{{0}}" is not counted as item 0; the regex then
        // reads only real items.
        var literal = text.Replace("{{", "", StringComparison.Ordinal).Replace("}}", "", StringComparison.Ordinal);
        // Distinct and Order turn "{1} of {0} ({0})" into [0, 1], the same shape the contract
        // arrays use for SequenceEqual.
        return FormatItem()
            .Matches(literal)
            .Select(match => int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture))
            .Distinct()
            .Order()
            .ToArray();
    }

    /// <summary>
    /// Captures the leading index digits and skips any alignment or format specifier up to the
    /// closing brace, so "{0,5:N0}" yields 0.
    /// </summary>
    [GeneratedRegex("\\{(\\d+)[^}]*\\}")]
    private static partial Regex FormatItem();
}
