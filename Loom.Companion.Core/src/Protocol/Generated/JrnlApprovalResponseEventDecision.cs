using System.Runtime.Serialization;

namespace Loom.Companion.Core.Protocol.Generated;

/// <summary>
/// The decision of journal/approval-response; on the wire "approved" or "denied".
/// </summary>
public enum JrnlApprovalResponseEventDecision
{
    [EnumMember(Value = "approved")]
    Approved = 0,
    [EnumMember(Value = "denied")]
    Denied = 1,
}
