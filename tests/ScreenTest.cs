// Runs the example's screens through the engine stand-in, against the game server stand-in started here.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class ScreenTest {
	protected static readonly GameServer.Server Server;

	static ScreenTest() {
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "menus-tests-" + Guid.NewGuid());
		Server = new GameServer.Server(Path.Combine(AppContext.BaseDirectory, "data.txt"));
		Server.Start();
	}

	// Opens a screen with the user logged in, and the match of that session stored as the challenges list stores it.
	protected static void Open(string screen, string username = null, string password = null, string session = null) {
		EngineHost.Clear();
		PlayerPrefs.DeleteAll();
		if (username != null) {
			PlayerPrefs.SetString("username", username);
			PlayerPrefs.SetString("password", password);
		}
		if (session != null) {
			PlayerPrefs.SetString("session", session);
			PlayerPrefs.SetString("challenge", Server.Answer(new NameValueCollection { { "o", "challengelist" }, { "u", username }, { "p", password }, { "s", session } }));
		}
		Scenes.Build(screen);
		EngineHost.Frame();
		Wait();
	}

	protected static void Tap(string name, int index = 0) {
		Match rect = Regex.Match(EngineHost.Drawn.FindAll(line => line.StartsWith(name + " "))[index], @"\(([\d.]+), ([\d.]+), ([\d.]+), ([\d.]+)\)");
		Func<int, float> number = i => float.Parse(rect.Groups[i].Value, CultureInfo.InvariantCulture);
		EngineHost.Click(number(1) + number(3) / 2, number(2) + number(4) / 2);
		EngineHost.Frame();
	}

	protected static void Type(string name, string text) {
		Tap(name);
		EngineHost.Type(text);
		EngineHost.Frame();
	}

	protected static void Wait() {
		EngineHost.RunUntilIdle();
		EngineHost.Frame();
	}

	// The first line that the object drew in the last frame, or null.
	protected static string Drawn(string name) {
		return EngineHost.Drawn.Find(line => line.StartsWith(name + " "));
	}

	protected static string Message() {
		EngineHost.Frame();
		return Regex.Match(Drawn("MESSAGE_MANAGER") ?? string.Empty, "\"(.*)\"").Groups[1].Value;
	}

	protected static string Printed(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
