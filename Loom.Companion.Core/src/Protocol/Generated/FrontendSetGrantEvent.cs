using System.Text.Json.Serialization;

namespace Loom.Companion.Core.Protocol.Generated;

/// <summary><c>control/set-grant</c>: files a standing grant for a permission group; a null grant is Ask.</summary>
public sealed class FrontendSetGrantEvent
{
    [JsonPropertyName("type")]
    public string Type { get; set; } = "";

    [JsonPropertyName("origin")]
    public string Origin { get; set; } = "";

    [JsonPropertyName("group")]
    public string Group { get; set; } = "";

    [JsonPropertyName("grant")]
    public string? Grant { get; set; }
}
