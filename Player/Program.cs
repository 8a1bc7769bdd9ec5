// The start: `dotnet run --project Player [--data DIR] [--width W --height H] [--step S] [--seed N] [COMMANDFILE]`;
// commands come from the file or standard input, one a line (see README).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = UnityEngine.Application.persistentDataPath, file = null;
		int width = 800, height = 480, seed = 1;
		float step = 1f / 30f;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--data": data = args[++i]; break;
				case "--width": width = int.Parse(args[++i]); break;
				case "--height": height = int.Parse(args[++i]); break;
				case "--step": step = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
				case "--seed": seed = int.Parse(args[++i]); break;
				default: file = args[i]; break;
			}
		}
		Driver driver = new Driver(data, width, height, step, seed);
		TextReader input = file == null ? Console.In : new StreamReader(file);
		string line;
		while (!UnityEngine.Engine.quitRequested && (line = input.ReadLine()) != null)
		{
			try { Console.Write(driver.Run(line)); }
			catch (ArgumentException e) { Console.WriteLine("? " + e.Message); }
		}
		return 0;
	}
}
