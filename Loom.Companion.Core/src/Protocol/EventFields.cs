using System.Text.Json;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Core.Protocol;

/// <summary>
/// Reads fields off a downstream event's raw JSON. A missing field, or one of another JSON type,
/// reads as absent rather than throwing.
/// </summary>
public static class EventFields
{
    public static string? Text(JsonElement element, string property)
        => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(property, out var value)
            && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

    public static int? Number(JsonElement element, string property)
        => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(property, out var value)
            && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out var number) ? number : null;

    /// <summary>True only for a JSON true.</summary>
    public static bool Flag(JsonElement element, string property)
        => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(property, out var value)
            && value.ValueKind == JsonValueKind.True;

    /// <summary>control/permissions: each group's standing grant id, null for Ask.</summary>
    public static Dictionary<string, string?> StandingGrants(JsonElement raw)
    {
        var grants = new Dictionary<string, string?>();
        if (raw.TryGetProperty("standingGrants", out var standing) && standing.ValueKind == JsonValueKind.Object)
        {
            foreach (var group in standing.EnumerateObject())
            {
                grants[group.Name] = group.Value.ValueKind == JsonValueKind.String ? group.Value.GetString() : null;
            }
        }

        return grants;
    }

    /// <summary>control/pending-attachment: the staged attachment (null when none) and the error (null when none).</summary>
    public static (StagedAttachment? Attachment, string? Error) PendingAttachment(JsonElement raw)
    {
        var attachment = raw.TryGetProperty("attachment", out var staged) && staged.ValueKind == JsonValueKind.Object
            ? new StagedAttachment(
                Text(staged, "requestId") ?? "",
                Text(staged, "kind") ?? "",
                Text(staged, "mediaType") ?? "",
                Number(staged, "width") ?? 0,
                Number(staged, "height") ?? 0,
                Text(staged, "data") ?? "")
            : null;
        return (attachment, Text(raw, "error"));
    }
}
