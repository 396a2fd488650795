namespace Loom.Companion.Core.Protocol.Generated;

using System = global::System;
using System.Collections.Concurrent;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Convenience type for state control.interaction_state.event (snake_case).
/// </summary>
[GeneratedCode("NJsonSchema", "11.1.0.0 (Newtonsoft.Json v13.0.0.0)")]
public enum ControlInteractionStateEventState
{
    [EnumMember(Value = "idle")]
    Idle = 0,
    [EnumMember(Value = "streaming")]
    Streaming = 1,
    [EnumMember(Value = "awaiting_tool_result")]
    Awaiting_tool_result = 2,
    [EnumMember(Value = "awaiting_approval")]
    Awaiting_approval = 3,
    [EnumMember(Value = "awaiting_screenshot")]
    Awaiting_screenshot = 4,
    [EnumMember(Value = "awaiting_user_input")]
    Awaiting_user_input = 5,
    [EnumMember(Value = "stopping")]
    Stopping = 6,
    [EnumMember(Value = "error")]
    Error = 7,
}
