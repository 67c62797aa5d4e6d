using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game as the start does (the same scene table and commands), with fresh statics, a temporary
/// PlayerPrefs file and the web address pointed at a local port where, unless a test starts it, no server runs.
public static class Run {
	public const int webPort = 18089;

	static Run () {
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + webPort);
		Scenes.registerAll();
	}

	public static void fresh () {
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt"));
		Host.output = null;
		Host.reset();
		CustomInputManager.inputList = null;
		CustomInputManager.tryInitialize();
		UIManager.mode = GameMode.None;
		UIManager.theme = GameTheme.None;
		UIManager.playerOneType = UIManager.playerTwoType = UIManager.playerThreeType = UIManager.playerFourType = PorcupineType.None;
		UIManager.changeLevel = UIManager.openFeedback = UIManager.dontShowFeedback = false;
		UIManager.arenaGameTime = 180;
		UIManager.lastManCrowns = 3;
		UIManager.lastManHelmets = true;
		UIManager.numberBots = 3;
		PlayerSelector.selectedPlayers.Clear();
		Skull.clearSkulls();
		UnityEngine.Random.seed = 1;
	}

	/// A fresh game at the menu scene, waited until the update check is over.
	public static void menu () {
		fresh();
		Host.loadScene("Menu");
		keys("wait 1");
	}

	/// Runs start commands (press, hold, wait, seed), one per argument.
	public static void keys (params string[] lines) {
		foreach (string line in lines) Program.command(line);
	}

	/// A fresh game in the named level, as the menu leaves it: mode, theme and the players' porcupines
	/// (slot One on the keyboard), with the tutorial dismissed by accept.
	public static void level (string scene, GameMode mode, params PorcupineType[] types) {
		fresh();
		UIManager.mode = mode;
		UIManager.theme = scene.StartsWith("Ice") ? GameTheme.Ice : scene.StartsWith("Cavern") ? GameTheme.Cavern : GameTheme.Forest;
		PorcupineType[] slots = { PorcupineType.None, PorcupineType.None, PorcupineType.None, PorcupineType.None };
		types.CopyTo(slots, 0);
		UIManager.playerOneType = slots[0];
		UIManager.playerTwoType = slots[1];
		UIManager.playerThreeType = slots[2];
		UIManager.playerFourType = slots[3];
		CustomInputManager.inputList[0].isSet = true;
		CustomInputManager.inputList[0].isKeyboard = true;
		TutorialUI.runTutorial = true;
		Host.loadScene(scene);
		keys("wait 2", "press J", "wait 1");
	}

	public static Player player (int slot) { return PlayerCollection.Instance.players[slot]; }

	public static string screen () { return Show.screen(); }
}
