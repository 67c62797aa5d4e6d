using System;
using System.Globalization;
using UnityEngine;

/// The start: does the host's part (builds the scenes, runs the frames) and reads typed commands:
/// press KEY[+KEY...], hold KEY[+KEY...] SECONDS, axis NAME VALUE, wait SECONDS, seed N, show, quit.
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
		KeyCode[] keys;
		switch (words[0]) {
		case "press":
			if (words.Length < 2 || (keys = keyList(words[1])) == null) { Console.WriteLine("usage: press KEY[+KEY...] (Unity KeyCode names)"); break; }
			foreach (KeyCode key in keys) Host.press(key);
			Host.frame();
			Host.frame();
			break;
		case "hold":
			if (words.Length < 3 || (keys = keyList(words[1])) == null) { Console.WriteLine("usage: hold KEY[+KEY...] SECONDS"); break; }
			float held = number(words[2]);
			foreach (KeyCode key in keys) Host.hold(key, held);
			Host.run(held + Host.frameStep);
			break;
		case "axis":
			if (words.Length < 3) { Console.WriteLine("usage: axis NAME VALUE (e.g. axis Joy2X -1)"); break; }
			Host.setAxis(words[1], number(words[2]));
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
			Console.WriteLine("unknown command: " + words[0] + " (press, hold, axis, wait, seed, show, quit)");
			break;
		}
		return !Host.quitRequested;
	}

	/// The keys of "KEY+KEY...", or null when one is not a KeyCode name.
	static KeyCode[] keyList (string s) {
		string[] names = s.Split('+');
		KeyCode[] list = new KeyCode[names.Length];
		for (int i = 0; i < names.Length; i++)
			if (!Enum.TryParse(names[i], true, out list[i])) return null;
		return list;
	}

	static float number (string s) {
		float f;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
	}
}
