/*
 * Drives whole matches through Run and Host. Most tests start at the menu with Run.menu and reach
 * a level by key scripts, while the skull, item and bot tests load a level directly with
 * Run.level. Assertions read the scene's GameManager, the players, and the text that Run.screen
 * reports. Some tests write GameManager or UIManager fields directly, such as timeLeft or
 * arenaGameTime, to reach an end without waiting. Every call of shoot comes after a 1.6 s wait, so
 * the throw falls past the 1.5 s protection and reload of a new life.
 */
using UnityEngine;
using Xunit;

/// The level flow (GameManager) by mode, from the menu's keys to the end and back to the theme picker,
/// and the jobs the levels run: the tutorial, the arena HUD and results, items and bots.
public class MatchTests {
	/// <summary>
	/// Looks the GameManager up afresh on each call, so it finds the one in whichever scene is
	/// loaded at that moment.
	/// </summary>
	static GameManager game () { return Object.FindObjectOfType<GameManager>(); }

	// Yellow, facing left as a porcupine does at the start of a life, shoots the rival placed 2.5 ahead; the spike
	// then sticks in the log behind it (a wall or rock would send it back at Yellow).
	static void shoot (Player me, Player rival) {
		// Both are set on the z = 4 line with the rival at the lower x, so a throw to the left
		// meets it first. The 0.5 s wait gives the spike time to reach it before the callers check
		// isDead.
		me.transform.position = new Vector3(10.5f, 0.5f, 4);
		rival.transform.position = new Vector3(8, 0.5f, 4);
		Run.keys("press J", "wait 0.5");
	}

	[Fact]
	public void anArenaMatchWithABotEndsAtTheChosenTimeOnTheResultsAndAcceptReturnsToTheThemePicker () {
		Run.menu();
		Run.keys("press J", "wait 1", "press RightArrow", "wait 0.3", "press J", "wait 0.5", "press DownArrow", "wait 0.3", "press RightArrow", "wait 0.3", "press J", "wait 1");
		Run.keys("press J", "wait 0.5", "press J", "wait 2.5");
		UIManager.arenaGameTime = 4; // the time the menu chose (its demo offers only 3 minutes)
		Run.keys("press J", "wait 3", "press J", "wait 4"); // into the level, then 3.2 s of play
		// The script joins no second input in the lobby, so slot Two must be filled by a bot.
		Assert.True(Run.player(1).isBot);
		// Neither results screen may be up before the chosen time has run out.
		Assert.False(game().playersScore.gameObject.activeSelf || game().playersDraw.gameObject.activeSelf);
		Run.keys("wait 1");
		// The 3.2 s of play plus this 1 s makes 4.2 s, past the 4 s set above, so the game is
		// paused on its results.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("time left: 0 s", Run.screen());
		Assert.Equal(Run.player(0).skulls, Run.player(1).skulls); // tied at the top: the draw screen
		Assert.True(game().playersDraw.gameObject.activeSelf);
		Assert.False(game().playersScore.gameObject.activeSelf);
		Run.keys("wait 2", "press J", "wait 3");
		// After the results, accept loads the Menu scene and opens the multiplayer theme picker
		// rather than the intro.
		Assert.Equal("Menu", Host.sceneName);
		Assert.True(MenuManager.Instance.themeSelectorMultiplayer.gameObject.activeInHierarchy);
		// A feedback dialog pops up over the theme picker on the way back.
		Assert.Contains("dialog: feedback", Run.screen());
		Run.keys("wait 1", "press J", "wait 1"); // accept answers the popup (Give feedback) and starts no level
		// Exactly one URL was opened, which is the feedback answer.
		Assert.Single(Host.openedUrls);
		Assert.Equal("Menu", Host.sceneName);
		Assert.DoesNotContain("dialog", Run.screen());
		Assert.True(MenuManager.Instance.themeSelectorMultiplayer.gameObject.activeInHierarchy);
	}

	[Fact]
	public void lastManStandingHandsACrownToEachRoundsSurvivorAndEndsAtTheChosenCount () {
		Run.menu();
		Run.keys("press J", "wait 1", "press RightArrow", "wait 0.3", "press RightArrow", "wait 0.3", "press J", "wait 0.5", "press J", "wait 1");
		// Joystick1Button0 joins a pad in slot Two, as the lobby test in MenuTests shows, so both
		// porcupines are played by humans here.
		Run.keys("press J", "wait 0.5", "press Joystick1Button0", "wait 0.5", "press Joystick1Button0", "wait 0.5", "press J", "wait 2.5", "press J", "wait 3");
		Assert.Equal("ForestLastMan01", Host.sceneName);
		Run.keys("press J", "wait 1");
		Player me = Run.player(0), rival = Run.player(1);
		UISprite[] crowns = game().crowns[0].crowns;
		Assert.False(crowns[3].transform.parent.gameObject.activeSelf); // 3 crowns chosen
		// Each round waits out the protection, kills the rival, and checks that slot One's
		// victories count up. It then checks that the crown for that round reaches full scale
		// after 1 s, and waits for the next round to begin.
		for (int round = 1; round <= 3; round++) {
			Assert.False(game().playersScore.gameObject.activeSelf);
			Run.keys("wait 1.6"); // the new life's protection
			shoot(me, rival);
			Assert.True(rival.isDead);
			Assert.Equal(round, me.victories);
			Run.keys("wait 1");
			// Round 1 fills crown index 0, round 2 fills index 1, and so on.
			Assert.Equal(Vector3.one, crowns[round - 1].transform.localScale);
			Run.keys("wait 1.5");
		}
		// The score label is zero-padded to two digits, so 3 victories show as 03.
		Assert.Contains("label score1: 03", Run.screen());
		// The rival won no round, so its first crown stays at zero scale.
		Assert.Equal(Vector3.zero, game().crowns[1].crowns[0].transform.localScale);
		Assert.True(game().playersScore.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void survivalWaitsPausedUnderTheTutorialEndsWhenAnEnemyReachesThePlayerAndAcceptReturnsToTheThemePicker () {
		Run.menu();
		// The script passes the intro, Survival, the porcupine pick and the level load; the 5 s
		// wait ends with the tutorial dialog up.
		Run.keys("press J", "wait 1", "press J", "wait 1", "press J", "wait 2.5", "press J", "wait 5");
		Assert.Contains("dialog: tutorial", Run.screen());
		Assert.Equal(0f, Time.timeScale);
		// While the tutorial is paused, no enemy has spawned yet.
		Assert.Contains("enemies alive: 0", Run.screen());
		Run.keys("press J", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("dialog", Run.screen());
		Player me = Run.player(0);
		// Polls one second at a time for up to 30 s and stops as soon as the player dies, so the
		// test does not depend on exactly when an enemy arrives.
		for (int i = 0; i < 30 && !me.isDead; i++) Run.keys("wait 1");
		Assert.True(me.isDead);
		// Any DeathType at or above WolverineMinion in the enum's order counts as an enemy kill.
		Assert.True(me.deathType >= DeathType.WolverineMinion);
		Run.keys("wait 2", "press J", "wait 3");
		Assert.Equal("Menu", Host.sceneName);
		// Survival returns to the single-player theme picker, where Arena returns to the
		// multiplayer one.
		Assert.True(MenuManager.Instance.themeSelectorSingleplayer.gameObject.activeInHierarchy);
	}

	[Fact]
	public void anArenaKillDropsASkullThatTheHudCountsAndTheSoleLeaderTakesThePodium () {
		Run.level("ForestArena01", GameMode.Arena, PorcupineType.Yellow, PorcupineType.Red);
		Player me = Run.player(0), rival = Run.player(1);
		Run.keys("wait 1.6");
		shoot(me, rival);
		Assert.True(rival.isDead);
		// The killer walks left towards where the rival died, which picks up the skull.
		Run.keys("wait 0.5", "hold LeftArrow 0.2", "wait 0.2");
		Assert.Equal(1, me.skulls);
		Assert.Contains("label score1: 01", Run.screen());
		Assert.Contains("label score2: 00", Run.screen());
		// Setting timeLeft just above zero ends the match within the next second.
		game().timeLeft = 0.1f;
		Run.keys("wait 1");
		Assert.True(game().playersScore.gameObject.activeSelf);
		Assert.False(game().playersDraw.gameObject.activeSelf);
		// One skull against none makes a sole leader, so the score screen shows rather than the
		// draw.
		Assert.Contains("label scoreText: 01", Run.screen());
	}

	[Fact]
	public void anArenaItemSpawnsAndAPlayerOnAStunItemStunsTheOthers () {
		Run.level("ForestArena01", GameMode.Arena, PorcupineType.Yellow, PorcupineType.Red, PorcupineType.Green);
		// Fixes Unity's random seed so that the same item spawns on each run; the Stun type
		// asserted below depends on this seed.
		UnityEngine.Random.seed = 1;
		Run.keys("wait 3.2");
		BaseItem item = Object.FindObjectOfType<BaseItem>();
		Assert.NotNull(item);
		Assert.Equal(ItemTypes.Stun, item.currentType);
		Run.keys("wait 3");
		// After 3 s more, slot One is put on the item, half a unit above it.
		Run.player(0).transform.position = item.transform.position + new Vector3(0, 0.5f, 0);
		Run.keys("wait 0.2");
		// Unity's == reports a destroyed object as null, so this checks that the item was used up.
		Assert.True(item == null);
		Assert.True(Run.player(1).stunTimer > 0);
		Assert.True(Run.player(2).stunTimer > 0);
		// The player who took the item is not stunned itself.
		Assert.False(Run.player(0).stunTimer > 0);
	}

	[Fact]
	public void aBotMovesAndThrowsItsSpikeAtARival () {
		Run.level("ForestArena01", GameMode.Arena, PorcupineType.Yellow, PorcupineType.RedBot);
		Player me = Run.player(0), bot = Run.player(1);
		Vector3 start = bot.transform.position;
		// Steps single frames until the bot holds its spike, then until it has thrown it; each
		// loop gives up after 500 frames.
		for (int i = 0; i < 500 && !bot.isHoldingWeapon; i++) Host.frame();
		for (int i = 0; i < 500 && bot.isHoldingWeapon; i++) Host.frame();
		Assert.False(bot.isHoldingWeapon);
		Assert.True(Vector3.Distance(start, bot.transform.position) > 1f);
		// Compares the spike's heading with the horizontal direction to the rival; a dot product
		// above 0.7 means within about 45 degrees.
		Vector3 toRival = me.transform.position - bot.transform.position;
		toRival.y = 0;
		Assert.True(Vector3.Dot(bot.weapon.transform.forward, toRival.normalized) > 0.7f);
	}
}
