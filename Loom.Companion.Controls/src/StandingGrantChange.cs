namespace Loom.Companion.Controls;

/// <summary>Request to change one standing grant in a group.</summary>
public sealed record StandingGrantChange(string GroupId, string GrantId);
