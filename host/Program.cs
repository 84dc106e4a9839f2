// The start: `dotnet run --project host [playerprefs-file]`. Reads typed commands from standard input
// and prints the screen after each (see README).
using System;

static class Program
{
	static int Main(string[] args)
	{
		string prefs = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";
		var session = new Session(prefs, Environment.TickCount);
		session.Wait(3);
		Console.WriteLine(session.Screen());
		string line;
		while (!session.Quit && (line = Console.ReadLine()) != null)
		{
			if (!session.Run(line))
			{
				Console.WriteLine("? " + line.Trim() + ": unknown command, button or value");
			}
			Console.WriteLine(session.Screen());
		}
		return 0;
	}
}
