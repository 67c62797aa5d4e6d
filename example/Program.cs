using System;
using System.Globalization;
using UnityEngine;

/// The start: does the host's part (builds the scenes, runs the frames) and reads typed commands:
/// press KEY, hold KEY SECONDS, wait SECONDS, seed N, show, quit.
public static class Program {
	public static int Main (string[] args) {
		Scenes.registerAll();
		Host.loadScene("Menu");
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
			if (!command(line)) break;
		}
		return 0;
	}

	/// Runs one command line; false when the program should end.
	public static bool command (string line) {
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		KeyCode key;
		switch (words[0]) {
		case "press":
			if (words.Length < 2 || !Enum.TryParse(words[1], true, out key)) { Console.WriteLine("usage: press KEY (a Unity KeyCode name)"); break; }
			Host.press(key);
			Host.frame();
			Host.frame();
			break;
		case "hold":
			if (words.Length < 3 || !Enum.TryParse(words[1], true, out key)) { Console.WriteLine("usage: hold KEY SECONDS"); break; }
			float held = number(words[2]);
			Host.hold(key, held);
			Host.run(held + Host.frameStep);
			break;
		case "wait":
			if (words.Length < 2) { Console.WriteLine("usage: wait SECONDS"); break; }
			Host.run(number(words[1]));
			break;
		case "seed":
			if (words.Length < 2) { Console.WriteLine("usage: seed N"); break; }
			UnityEngine.Random.seed = (int)number(words[1]);
			break;
		case "show":
			Console.Write(Show.screen());
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + words[0] + " (press, hold, wait, seed, show, quit)");
			break;
		}
		return !Host.quitRequested;
	}

	static float number (string s) {
		float f;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
	}
}
