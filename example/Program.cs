// The example: starts the server stand-in and the game, then reads commands from standard input, one a
// line, until it ends. Usage: dotnet run --project example [-- --data DIR] [--lang ja|en]
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = GameServer.SampleData, lang = "ja";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") data = args[i + 1];
			if (args[i] == "--lang") lang = args[i + 1];
		}
		Host host = new Host(data, lang, true);
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		while (!lines.IsCompleted)
		{
			if (lines.TryTake(out string line)) host.Command(line);
			else host.Frame();
		}
		host.Dispose();
		return 0;
	}
}
