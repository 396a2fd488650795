/*
 * Checks the wire format both ways: a message from FrontendEvents is parsed back with
 * System.Text.Json and inspected, and raw lines go through DownstreamEventReader.TryRead to show
 * what it rejects and how it binds.
 */
using System.Text.Json;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Protocol.Generated;

namespace Loom.Companion.Core.Tests;

/// <summary>The outgoing wire format and the routing of incoming lines.</summary>
public sealed class ProtocolTests
{
    [Fact]
    public void UserMessage_FoldsLineEndingsIntoOneTextBlock()
    {
        // Both the CRLF and the lone CR in the input must each come out as a single LF.
        var message = JsonDocument.Parse(FrontendEvents.UserMessage("add\r\na cube\rnow")).RootElement;

        Assert.Equal("journal/user-message", message.GetProperty("type").GetString());
        var block = Assert.Single(message.GetProperty("content").EnumerateArray().ToArray());
        Assert.Equal("text", block.GetProperty("type").GetString());
        Assert.Equal("add\na cube\nnow", block.GetProperty("text").GetString());
    }

    /// <summary>
    /// The first line pairs journal/finish with an origin the reader rejects, and the second is cut
    /// off mid-string; both must yield false and a null event.
    /// </summary>
    [Theory]
    [InlineData("""{"type":"journal/finish","origin":"llm"}""")]
    [InlineData("""{"type":"journal/finish","origin":""")]
    public void Reader_DropsAnUnknownOriginAndMalformedJson(string line)
    {
        Assert.False(DownstreamEventReader.TryRead(line, out var evt));
        Assert.Null(evt);
    }

    [Fact]
    public void Reader_BindsASnapshotWithANullListAsEmpty()
    {
        Assert.True(DownstreamEventReader.TryRead("""{"type":"control/journal-snapshot","origin":"addon","events":null}""", out var evt));
        Assert.Empty(Assert.IsType<ControlJournalSnapshotEvent>(evt!.Payload).Events);
    }
}
