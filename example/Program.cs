// The start: does the host's part (the engine would load a scene and run frames) and turns its
// command line into what a player does, one job a command. Commands are separated by "then".
using System;
using System.Collections.Generic;

public static class Program {
	static readonly Func<Scene, string, string[], bool>[] gHandlers = {
		TextCommands.Run, MapCommands.Run, SlotCommands.Run, CombatCommands.Run,
	};

	public static int Main(string[] _args) {
		List<List<string>> commands = new List<List<string>> { new List<string>() };
		foreach (string a in _args) {
			if (a == "then") commands.Add(new List<string>());
			else commands[commands.Count - 1].Add(a);
		}
		if (commands[0].Count == 0) {
			Console.WriteLine("usage: CMD ARGS [then CMD ARGS ...]  (see README.md)");
			return 1;
		}
		Scene scene = Scene.Build(commands[0][0] != "load");
		foreach (List<string> c in commands) {
			if (c.Count == 0) continue;
			if (!Run(scene, c[0], c.GetRange(1, c.Count - 1).ToArray())) {
				Console.WriteLine("unknown command: " + c[0]);
				return 1;
			}
		}
		return 0;
	}

	public static bool Run(Scene _scene, string _cmd, string[] _args) {
		foreach (Func<Scene, string, string[], bool> h in gHandlers) {
			if (h(_scene, _cmd, _args)) return true;
		}
		return false;
	}
}
