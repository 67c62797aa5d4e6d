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

	public static string screen () { return Show.screen(); }
}
