using UnityEngine;
using Xunit;

/// The start: typed commands take a player from the intro through the pickers into a level.
public class StartTests {
	[Fact]
	public void commandsGoFromTheIntroIntoASurvivalLevelWithThePlayerInIt () {
		Run.menu();
		Run.keys("press J", "wait 1", "press J", "wait 1", "press J", "wait 2.5", "press J", "wait 3", "show");
		string screen = Run.screen();
		Assert.Contains("scene: ForestSingleplayer", screen);
		Assert.Contains("player Yellow: at (0.0, 0.0) alive", screen);
		Assert.Contains("dialog: tutorial", screen);
		Run.keys("press J", "wait 2", "hold RightArrow 0.5");
		Assert.True(Run.player(0).transform.position.x > 3f);
	}
}
