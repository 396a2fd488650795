namespace Loom.Companion.Core.Protocol;

/// <summary>
/// One item of a provider-neutral conversation message's content.
/// </summary>
public abstract record ContentPart;

/// <summary>Text content, usually Markdown.</summary>
public sealed record TextContentPart(string Text) : ContentPart;

/// <summary>
/// An image, carried as its media type (e.g. image/png) plus its data.
/// </summary>
public sealed record ImageContentPart(string MediaType, string Data) : ContentPart;
