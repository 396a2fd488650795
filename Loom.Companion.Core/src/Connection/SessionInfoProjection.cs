using Loom.Companion.Core.Protocol.Generated;

namespace Loom.Companion.Core.Connection;

/// <summary>The session info as every shell shows it: the auth as three display strings and the raw session.</summary>
public sealed record SessionInfoProjection(string AuthState, string AuthReason, string AuthMessage, SessionInfo? Session);
