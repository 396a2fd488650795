using System.Diagnostics.CodeAnalysis;

namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Identifies what a presentation permission refers to.
/// </summary>
public abstract record PermissionTarget;

/// <summary>
/// Targets an approval prompt by its approval identifier.
/// </summary>
/// <param name="ApprovalId">The approval identifier.</param>
public sealed record ApprovalTarget(string ApprovalId) : PermissionTarget;
