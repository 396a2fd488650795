/*
 * Parses one line of JSON from the downstream stream into a DownstreamEvent, accepting it only
 * when its "type" and "origin" strings form one of the listed pairs. Some pairs are deserialized
 * into generated model classes from the original line text, and the rest keep a cloned JsonElement
 * as their model. Content blocks are pulled out separately into text and image parts, and every
 * accepted event also carries a clone of the whole root element. Malformed JSON and unlisted pairs
 * both give false with a null result.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Loom.Companion.Core.Protocol.Generated;

namespace Loom.Companion.Core.Protocol;

public static class DownstreamEventReader
{
    /// <summary>
    /// Shallow-validate one downstream line.
    /// Known types are validated by generated models; other recognized events are kept as raw JSON.
    /// </summary>
    public static bool TryRead(string line, out DownstreamEvent? result)
    {
        // Clearing result first means every false return, including the catch path, leaves it
        // null.
        result = null;
        try
        {
            // The document is disposed when this scope ends, so any JsonElement kept past this
            // method is taken through Clone.
            using var document = JsonDocument.Parse(line);
            var root = document.RootElement;
            // Both fields must be JSON strings on an object root; a missing or non-string value,
            // or a root that is an array, rejects the line.
            if (!TryString(root, "type", out var type) || !TryString(root, "origin", out var origin)) return false;
            // The same type can map differently by origin, for example "journal/tool-result" from
            // "gateway" becomes JrnlServerToolResultEvent while from "addon" it stays raw JSON. A
            // listed type with an unlisted origin falls through to null. Generated models are
            // deserialized again from the line string, not from the parsed document.
            object? model = type switch
            {
                "control/notice" when origin == "addon" => root.Clone(),
                "control/unsupported" when origin == "addon" => root.Clone(),
                "control/session-info" when origin == "addon" => root.Clone(),
                "control/permissions" when origin == "addon" => root.Clone(),
                "control/companion-detach" when origin == "addon" => Deserialize<ControlCompanionDetachEvent>(line),
                "control/device-code" when origin == "addon" => Deserialize<ControlDeviceCodeEvent>(line),
                "control/journal-snapshot" when origin == "addon" => Deserialize<ControlJournalSnapshotEvent>(line),
                "control/interaction-state" when origin == "addon" => root.Clone(),
                "control/pending-attachment" when origin == "addon" => root.Clone(),
                "control/start" when origin == "gateway" => Deserialize<JrnlStartEvent>(line),
                "control/clock-sync" when origin == "gateway" => root.Clone(),
                "journal/content-block" when origin == "llm" => root.Clone(),
                "journal/plan-update" when origin == "gateway" => root.Clone(),
                "journal/phase-start" when origin == "gateway" => root.Clone(),
                "journal/tool-call" when origin is "llm" or "addon" => Deserialize<JrnlToolCallEvent>(line),
                "journal/tool-result" when origin == "gateway" => Deserialize<JrnlServerToolResultEvent>(line),
                "journal/tool-result" when origin == "addon" => root.Clone(),
                "journal/step-blocked" when origin == "gateway" => root.Clone(),
                "journal/approval-request" when origin is "gateway" or "addon" => Deserialize<JrnlApprovalRequestEvent>(line),
                "journal/approval-response" when origin == "addon" => root.Clone(),
                "journal/yield" when origin == "gateway" => root.Clone(),
                "journal/finish" when origin is "gateway" or "addon" => root.Clone(),
                "journal/user-message" when origin == "addon" => root.Clone(),
                _ => null
            };
            if (model is null) return false;
            result = new DownstreamEvent(type, origin, model, root.Clone(), ReadContent(root));
            return true;
        }
        catch (JsonException)
        {
            // Both invalid JSON from Parse and a property shape that a generated model cannot bind
            // raise JsonException, so either case reads as an unrecognized line.
            return false;
        }
    }

    private static readonly JsonSerializerOptions SerializerOptions = new() { WriteIndented = false };

    /// <summary>
    /// The root is already known to be a JSON object here, so the call yields an instance rather
    /// than null; shape mismatches throw JsonException, which TryRead catches.
    /// </summary>
    private static T Deserialize<T>(string line) =>
        JsonSerializer.Deserialize<T>(line, SerializerOptions)!;

    private static List<ContentPart> ReadContent(JsonElement root)
    {
        // A missing "content" property gives an empty list rather than null.
        if (!root.TryGetProperty("content", out var contentRoot)) return [];
        // A single non-array value is treated as a one-element array, so
        // {"content":{"type":"text","text":"hi"}} yields one TextContentPart.
        var values = contentRoot.ValueKind == JsonValueKind.Array ? contentRoot.EnumerateArray().ToArray() : [contentRoot];
        var parts = new List<ContentPart>();
        foreach (var block in values)
        {
            // Blocks that are not objects or have no string "type" are skipped, and blocks of any
            // other type add nothing.
            if (!TryString(block, "type", out var type)) continue;
            if (type == "text" && TryString(block, "text", out var text)) parts.Add(new TextContentPart(text));
            // An image needs a "source" object holding string "mediaType" and "data"; if any of
            // these is missing the block is dropped.
            if (type == "image" && block.TryGetProperty("source", out var source) && TryString(source, "mediaType", out var media) && TryString(source, "data", out var data))
                parts.Add(new ImageContentPart(media, data));
        }
        return parts;
    }

    private static bool TryString(JsonElement element, string property, out string value)
    {
        // On failure the out value is an empty string, so callers must go by the return value.
        value = "";
        if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(property, out var found) || found.ValueKind != JsonValueKind.String) return false;
        var parsed = found.GetString();
        if (parsed is null) return false;
        value = parsed;
        return true;
    }
}
