using System;
using BriteRen.Example;

// The console loop over ExampleHost: reads lines until quit or the end of the input.
var host = new ExampleHost();
var home = ExampleHost.DefaultHome();
Console.WriteLine($"BriteRen example, app folder {home}");
Console.WriteLine("Type: Name = value | SomeCommand [argument] | Items[2].SomeCommand | tab N | tray | network off/on | push URL | back | show | quit");
await host.StartAsync(home, Console.In, Console.Out, Console.IsInputRedirected);
while (true)
{
    if (!Console.IsInputRedirected)
    {
        Console.Write("> ");
    }
    var line = host.Device.ReadLine();
    if (line == null || !await host.ExecuteAsync(line))
    {
        break;
    }
}
host.Dispose();
