using System.Text.Json.Serialization;

namespace Loom.Companion.Core.Protocol.Generated;

/// <summary><c>control/cancel</c>: asks the add-on to stop the running turn.</summary>
public sealed class FrontendCancelEvent
{
    [JsonPropertyName("type")]
    public string Type { get; set; } = "";

    [JsonPropertyName("origin")]
    public string Origin { get; set; } = "";
}
