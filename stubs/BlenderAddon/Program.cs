// Stand-in for the Loom add-on in Blender, the host that starts the companion. It serves the
// named pipe loom_ipc_<name>, prints every line the companion sends on standard output, and sends
// each line typed on standard input to the companion, so a person can drive the companion by hand.
// As the add-on does, it keeps the journal: every journal/* line it sends, and every journal/* line
// the companion sends it, which it also sends back. It answers control/sync-journal with a
// control/journal-snapshot of that journal, and control/session-reset by emptying it and sending
// the empty snapshot. Status notes go to standard error. usage: BlenderAddon [name]   (default: dev)
using System.IO.Pipes;
using System.Text;
using System.Text.Json;

const string Prefix = "loom_ipc_";
var name = args.Length > 0 ? args[0] : "dev";
var pipeName = name.StartsWith(Prefix, StringComparison.Ordinal) ? name : Prefix + name;
var utf8 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
StreamWriter? companion = null;
var journal = new List<string>();
var gate = new object();

Console.Error.WriteLine($"# serving pipe {pipeName}; start the companion with --pipe {pipeName}");
var typing = new Thread(() =>
{
    while (Console.ReadLine() is { } line)
    {
        if (line.Length == 0) continue;
        try
        {
            Send(line);
        }
        catch (IOException)
        {
            Console.Error.WriteLine("# the companion went away; line dropped");
        }
    }

    Environment.Exit(0);
}) { IsBackground = true };
typing.Start();

// One companion at a time; when it disconnects, wait for it (or the next one) to reconnect.
while (true)
{
    await using var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
    await server.WaitForConnectionAsync();
    Console.Error.WriteLine("# companion connected");
    companion = new StreamWriter(server, utf8, leaveOpen: true) { NewLine = "\n", AutoFlush = true };
    using (var reader = new StreamReader(server, utf8, detectEncodingFromByteOrderMarks: false, leaveOpen: true))
    {
        try
        {
            while (await reader.ReadLineAsync() is { } line)
            {
                Console.WriteLine(line);
                var type = TypeOf(line);
                if (IsJournal(type)) Send(line);
                else if (type == "control/sync-journal") Send(Snapshot());
                else if (type == "control/session-reset")
                {
                    lock (gate) journal.Clear();
                    Send(Snapshot());
                }
            }
        }
        catch (IOException)
        {
        }
    }

    companion = null;
    Console.Error.WriteLine("# companion disconnected");
}

// Sends one line to the companion; a journal line is kept in the journal, sent or not.
void Send(string line)
{
    lock (gate)
    {
        if (IsJournal(TypeOf(line))) journal.Add(line);
        if (companion is { } writer) writer.WriteLine(line);
        else Console.Error.WriteLine("# no companion connected; line not sent");
    }
}

string Snapshot()
{
    lock (gate) return $"{{\"type\":\"control/journal-snapshot\",\"origin\":\"addon\",\"events\":[{string.Join(",", journal)}]}}";
}

static bool IsJournal(string? type) => type?.StartsWith("journal/", StringComparison.Ordinal) == true;

// The line's "type", or null when it is not a JSON object with one (then it is never journaled).
static string? TypeOf(string line)
{
    try
    {
        using var document = JsonDocument.Parse(line);
        return document.RootElement is { ValueKind: JsonValueKind.Object } root
            && root.TryGetProperty("type", out var type) && type.ValueKind == JsonValueKind.String
            ? type.GetString()
            : null;
    }
    catch (JsonException)
    {
        return null;
    }
}
