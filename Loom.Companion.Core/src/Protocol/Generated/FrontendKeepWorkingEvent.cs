using System.Text.Json.Serialization;

namespace Loom.Companion.Core.Protocol.Generated;

/// <summary><c>control/keep-working</c>: resumes a turn the user stopped.</summary>
public sealed class FrontendKeepWorkingEvent
{
    [JsonPropertyName("type")]
    public string Type { get; set; } = "";

    [JsonPropertyName("origin")]
    public string Origin { get; set; } = "";
}
