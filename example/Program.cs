// Starts the game as the engine would and plays it from typed commands, one a line:
//   frames N | click PATH | key Escape | drag DX | android METHOD [ARG] | show | quit
// An optional first argument seeds Random, for a repeatable session.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
		Scene scene = Scene.Build();
		Engine.Frame();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				break;
			// A handler that throws is reported and the game goes on, as in the engine.
			try
			{
				if (words[0] == "frames" && int.TryParse(arg, out int n))
					Engine.Frames(n);
				else if (words[0] == "click")
					Console.WriteLine(scene.Click(arg) ? "clicked " + arg : "no active button " + arg);
				else if (words[0] == "key" && Enum.TryParse(arg, out KeyCode key))
					scene.Key(key);
				else if (words[0] == "drag" && float.TryParse(arg, out float dx))
					scene.Drag(dx);
				else if (words[0] == "android" && scene.Android(arg.Split(' ')[0], arg.Contains(' ') ? arg.Substring(arg.IndexOf(' ') + 1) : ""))
					continue;
				else if (words[0] == "show")
					Console.Write(scene.Show());
				else
					Console.WriteLine("unknown command: " + line);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e is System.Reflection.TargetInvocationException ? e.InnerException : e);
			}
		}
	}
}
