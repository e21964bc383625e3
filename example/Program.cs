// The engine player's part: builds one screen's objects as the engine's scene would, then feeds taps and
// typing from standard input, one command a line, each followed by a frame.
using System;
using System.Globalization;
using UnityEngine;

static class Program {
	static int Main(string[] args) {
		if (args.Length == 0 || !Scenes.Build(args[0])) {
			Console.WriteLine("usage: SCREEN (" + string.Join(", ", Scenes.Names) + "), then commands: click X Y, type TEXT, focus true|false, wait, show");
			return 2;
		}
		EngineHost.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			if (words[0] == "click") {
				string[] xy = rest.Split(' ');
				EngineHost.Click(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
			} else if (words[0] == "type") {
				EngineHost.Type(rest);
			} else if (words[0] == "focus") {
				EngineHost.Focus(rest == "true");
			} else if (words[0] == "wait") {
				EngineHost.RunUntilIdle();
			} else if (words[0] == "show") {
				Console.WriteLine(string.Join(Environment.NewLine, EngineHost.Drawn));
			} else if (words[0].Length > 0) {
				Console.WriteLine("commands: click X Y, type TEXT, focus true|false, wait, show");
			}
			EngineHost.Frame();
		}
		return 0;
	}
}
