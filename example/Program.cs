using System;
using System.IO;

/// <summary>
/// Starts the game headless: example [--data DIR] [--screen WxH] [COMMAND ...]. Each argument is one
/// command; with none, commands are read from standard input, one a line.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(AppContext.BaseDirectory, "data");
		int first = 0;
		if (args.Length > 1 && args[0] == "--data") {
			data = args[1];
			first = 2;
		}
		if (args.Length > first + 1 && args[first] == "--screen") {
			string[] size = args[first + 1].Split('x');
			UnityEngine.Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), false);
			first += 2;
		}
		Host host = new Host(data, Console.Out);
		if (args.Length > first) {
			for (int i = first; i < args.Length && host.Run(args[i]); i++) { }
		} else {
			string line;
			while ((line = Console.ReadLine()) != null && host.Run(line)) { }
		}
		host.Stop();
		return 0;
	}
}
