using System.Text.Json;

namespace Loom.Companion.Core.Protocol;

/// <summary>
/// A parsed event-stream event.
/// <para>
/// <c>Payload</c> is the event's decoded payload.
/// </para>
/// <para>
/// <c>Raw</c> carries the whole event envelope.
/// </para>
/// <para>
/// <c>Content</c> holds the event's content parts.
/// </para>
/// </summary>
public sealed record DownstreamEvent(
    string Type,
    string? Origin,
    object Payload,
    JsonElement Raw,
    IReadOnlyList<ContentPart> Content);
