using System.Text.Json.Serialization;

namespace Loom.Companion.Core.Protocol.Generated;

/// <summary><c>control/journal-snapshot</c>: the whole journal, one message per entry.</summary>
public sealed class ControlJournalSnapshotEvent
{
    private IReadOnlyList<object> _events = [];

    [JsonPropertyName("type")]
    public string Type { get; set; } = "";

    [JsonPropertyName("origin")]
    public string Origin { get; set; } = "";

    /// <summary>
    /// Each entry binds as a JsonElement, so its raw JSON is kept; a missing or null list reads as
    /// empty.
    /// </summary>
    [JsonPropertyName("events")]
    public IReadOnlyList<object> Events
    {
        get => _events;
        set => _events = value ?? [];
    }
}
