/*
 * Each test starts from Run.menu and plays a script of key presses, pad buttons and axis moves
 * through Run.keys, with waits between them for the menu's transitions. It then checks the labels
 * and dialogs in Run.screen, the slots of CustomInputManager.inputList, UIManager's choices, and
 * Host's record of scenes, URLs and quit requests. Once accept is pressed on the intro, slot 0 is
 * the keyboard's, and a pad that joins the lobby takes slot 1.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// The menu scene's jobs, played with the keys a player presses.
public class MenuTests {
	[Fact]
	public void acceptOnTheIntroClaimsTheKeyboardAndOpensTheGameModes () {
		Run.menu();
		Assert.Contains("label PressStart: Press start", Run.screen());
		Run.keys("press J", "wait 1");
		Assert.True(CustomInputManager.inputList[0].isSet);
		Assert.True(CustomInputManager.inputList[0].isKeyboard);
		Assert.Contains("label SelectedGameMode: Survival", Run.screen());
		Assert.DoesNotContain("PressStart", Run.screen());
	}

	[Fact]
	public void escapeOnTheIntroAsksAndQuitOrCancelAnswers () {
		Run.menu();
		Run.keys("press Escape", "wait 0.5");
		Assert.Contains("dialog: quit", Run.screen());
		// RightArrow moves the quit dialog to its other button, so J cancels. Escape and J on the
		// button the dialog opens with quits.
		Run.keys("press RightArrow", "press J", "wait 1");
		Assert.DoesNotContain("dialog: quit", Run.screen());
		Assert.False(Host.quitRequested);
		Run.keys("press Escape", "wait 0.5", "press J");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void modesChangeWithLeftRightAndCancelGoesBackToTheIntro () {
		Run.menu();
		Run.keys("press J", "wait 1", "press RightArrow", "wait 0.3");
		Assert.Contains("label SelectedGameMode: Arena", Run.screen());
		Run.keys("press RightArrow", "wait 0.3", "press RightArrow", "wait 0.3");
		Assert.Contains("label SelectedGameMode: Last Man Standing", Run.screen());
		// K is cancel: from the mode screen it goes back to the intro and frees the keyboard's
		// slot.
		Run.keys("press K", "wait 1.5");
		Assert.False(CustomInputManager.inputList[0].isSet);
		Assert.Contains("label PressStart", Run.screen());
	}

	[Fact]
	public void backFromTheArenaLobbyTheModeScreenNamesArena () {
		Run.menu();
		// The script enters the Arena lobby and leaves it with K; the mode screen keeps Arena
		// rather than going back to Survival.
		Run.keys("press J", "wait 1", "press RightArrow", "wait 0.3", "press J", "wait 0.5", "press J", "wait 1", "press K", "wait 1");
		Assert.Contains("label SelectedGameMode: Arena", Run.screen());
		Assert.Contains("label PlayerNum: 2-4 players", Run.screen());
	}

	[Fact]
	public void theDemoRefusesLongerArenaMatches () {
		Run.menu();
		// The RightArrow before J asks for a longer match, which the demo refuses, so the
		// multiplayer selector stays closed.
		Run.keys("press J", "wait 1", "press RightArrow", "wait 0.3", "press J", "wait 0.5", "press RightArrow", "wait 0.3", "press J", "wait 1");
		Assert.Equal(GameMode.Arena, UIManager.mode);
		Assert.False(MenuManager.Instance.multiplayerSelector.gameObject.activeInHierarchy);
		// LeftArrow goes back to 180 s (3 minutes), which is accepted and opens the selector.
		Run.keys("press LeftArrow", "wait 0.3", "press J", "wait 1");
		Assert.Equal(180f, UIManager.arenaGameTime);
		Assert.True(MenuManager.Instance.multiplayerSelector.gameObject.activeInHierarchy);
	}

	[Fact]
	public void survivalPicksAPorcupineAndTheForestLevel () {
		Run.menu();
		// RightArrow on the porcupine picker moves the choice to Red.
		Run.keys("press J", "wait 1", "press J", "wait 1", "press RightArrow", "wait 0.3");
		Assert.Contains("label Red: Red", Run.screen());
		Run.keys("press J", "wait 2.5", "press J", "wait 3");
		Assert.Equal(PorcupineType.Red, UIManager.playerOneType);
		Assert.Equal("ForestSingleplayer", Host.sceneName);
	}

	[Fact]
	public void aPadJoinsTheLobbyBesideTheKeyboardAndCancelLeaves () {
		Run.menu();
		Run.keys("press J", "wait 1", "press RightArrow", "wait 0.3", "press J", "wait 0.5", "press J", "wait 1");
		Run.keys("press Joystick1Button0", "wait 0.5");
		Assert.True(CustomInputManager.inputList[0].isKeyboard);
		Assert.True(CustomInputManager.inputList[1].isSet);
		Assert.Equal(1, CustomInputManager.inputList[1].padIndex);
		Assert.Contains("label P2SelectA", Run.screen());
		// Pushing the pad's X axis right and releasing it moves slot Two's pick to Green.
		Run.keys("axis Joy1X 1", "wait 0.1", "axis Joy1X 0", "wait 0.5");
		Assert.Contains("label P2Green: Green", Run.screen());
		// Joystick1Button1 cancels for the pad: only its own slot is freed, and the keyboard stays
		// set.
		Run.keys("press Joystick1Button1", "wait 0.5");
		Assert.False(CustomInputManager.inputList[1].isSet);
		Assert.True(CustomInputManager.inputList[0].isSet);
	}

	[Fact]
	public void theRandomThemePlaysEachDemoLevelOnceAndKeepsTheListInPlayerPrefs () {
		System.Collections.Generic.List<string> played = new System.Collections.Generic.List<string>();
		Run.menu();
		for (int game = 0; game < 3; game++) {
			// From the second game on, the Menu scene is loaded directly instead of the level
			// being played out.
			if (game > 0) { Host.loadScene("Menu"); Run.keys("wait 1"); }
			Run.keys("press J", "wait 1", "press RightArrow", "wait 0.3", "press J", "wait 0.5", "press DownArrow", "wait 0.3", "press RightArrow", "wait 0.3", "press J", "wait 1");
			Run.keys("press J", "wait 0.5", "press J", "wait 2.5");
			// Three right presses pick the random theme.
			Run.keys("press RightArrow", "wait 0.3", "press RightArrow", "wait 0.3", "press RightArrow", "wait 0.3", "press J", "wait 3");
			played.Add(Host.sceneName);
			// randomList holds the levels not yet played, separated by ';': 2 are left after the
			// first game, then 1, then 0.
			Assert.Equal(2 - game, PlayerPrefs.GetString("randomList").Split(';', System.StringSplitOptions.RemoveEmptyEntries).Length);
			// Resets the keyboard's slot so that the next script's first J claims it again on the
			// intro.
			CustomInputManager.inputList[0] = new InputState();
		}
		played.Sort();
		// Sorted, the three scenes must be the three different demo arenas, so no level came up
		// twice.
		Assert.Equal(new[] { "CavernArena01", "ForestArena01", "IceArena01" }, played);
	}

	[Fact]
	public void f12OnTheMultiplayerThemeScreenOpensTheStorePage () {
		Run.menu();
		Run.keys("press J", "wait 1", "press RightArrow", "wait 0.3", "press J", "wait 0.5", "press DownArrow", "wait 0.3", "press RightArrow", "wait 0.3", "press J", "wait 1");
		Run.keys("press J", "wait 0.5", "press J", "wait 1", "press F12");
		// Only the most recently opened URL is checked, so URLs opened earlier do not affect the
		// test.
		Assert.StartsWith("http://www.desura.com/games/", Host.openedUrls[Host.openedUrls.Count - 1]);
	}
}
