using System;
using System.Text.Json;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Core.Presentation;

/// <summary>Raised when the user-message catalog cannot deliver a string.</summary>
public sealed class UserMessageResourceException : Exception
{
    /// <summary>
    /// The message text is passed unchanged to the base Exception.
    /// </summary>
    public UserMessageResourceException(string message) : base(message) { }
}
