namespace Loom.Companion.Core.Protocol.Generated;

using System = global::System;
using System.Collections.Concurrent;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Convenience type for state control.session_info.event (snake_case).
/// </summary>
[GeneratedCode("NJsonSchema", "11.1.0.0 (Newtonsoft.Json v13.0.0.0)")]
public enum ControlSessionInfoEventAuthState
{
    [EnumMember(Value = "signed_out")]
    Signed_out = 0,
    [EnumMember(Value = "authorizing")]
    Authorizing = 1,
    [EnumMember(Value = "signed_in")]
    Signed_in = 2,
    [EnumMember(Value = "error")]
    Error = 3,
}
