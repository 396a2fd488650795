// Stand-in for the Loom add-on in Blender, the host that starts the companion. It serves the
// named pipe loom_ipc_<name>, prints every line the companion sends on standard output, and sends
// each line typed on standard input to the companion, so a person can drive the companion by hand.
// Status notes go to standard error. usage: BlenderAddon [name]   (default name: dev)
using System.IO.Pipes;
using System.Text;

const string Prefix = "loom_ipc_";
var name = args.Length > 0 ? args[0] : "dev";
var pipeName = name.StartsWith(Prefix, StringComparison.Ordinal) ? name : Prefix + name;
var utf8 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
StreamWriter? companion = null;

Console.Error.WriteLine($"# serving pipe {pipeName}; start the companion with --pipe {pipeName}");
var typing = new Thread(() =>
{
    while (Console.ReadLine() is { } line)
    {
        if (line.Length == 0) continue;
        try
        {
            if (companion is { } writer) writer.WriteLine(line);
            else Console.Error.WriteLine("# no companion connected; line dropped");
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
            while (await reader.ReadLineAsync() is { } line) Console.WriteLine(line);
        }
        catch (IOException)
        {
        }
    }

    companion = null;
    Console.Error.WriteLine("# companion disconnected");
}
