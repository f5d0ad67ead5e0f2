// Starts the host: `dotnet run --project example [-- --data DIR] [--release]`. It builds the
// scene, goes to HomeScreen, then follows one command a line from standard input.
using System;
using UnityEngine;
using RalbeVex.Public;

public static class Program
{
	public static void Main(string[] args)
	{
		int data = Array.IndexOf(args, "--data");
		if (data >= 0 && data + 1 < args.Length) Application.persistentDataPath = args[data + 1];
		// A release build keeps the game's own log switch off.
		AY_Debug.SetLogEnable(Array.IndexOf(args, "--release") < 0);

		var host = new Host();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				var said = host.Run(line);
				if (said != null) Console.WriteLine(said);
			}
			catch (Exception e) {
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}
}
