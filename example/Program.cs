using System;

/// <summary>
/// The console program: `--data DIR` sets where the saved data lives; then one command a line from
/// standard input (see Host.Usage) until the input ends, when the player leaves the app.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = System.IO.Path.Combine(Environment.CurrentDirectory, "data");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[i + 1];
        }
        Host host = new Host(Console.Out);
        host.Start(data);
        host.RunInput(Console.In);
    }
}
