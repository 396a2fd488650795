using System.Text.Json.Serialization;

namespace Loom.Companion.Core.Protocol.Generated;

/// <summary>The <c>session</c> object of control/session-info: what the header shows.</summary>
public sealed class SessionInfo
{
    [JsonPropertyName("accountLabel")]
    public string? AccountLabel { get; set; }

    [JsonPropertyName("balanceDisplay")]
    public string? BalanceDisplay { get; set; }
}
