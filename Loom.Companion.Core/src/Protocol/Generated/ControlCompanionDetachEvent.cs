using System.Text.Json.Serialization;

namespace Loom.Companion.Core.Protocol.Generated;

/// <summary><c>control/companion-detach</c>: the add-on lets the companion go on purpose.</summary>
public sealed class ControlCompanionDetachEvent
{
    [JsonPropertyName("type")]
    public string Type { get; set; } = "";

    [JsonPropertyName("origin")]
    public string Origin { get; set; } = "";
}
