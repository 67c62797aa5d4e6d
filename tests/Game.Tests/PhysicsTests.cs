/*
 * Each test loads a level with Run.level, sets positions directly where it needs a setup, and
 * drives the porcupines with Run.keys or Host.hold. It then checks positions, headings, speeds and
 * flags after fixed waits. The ranges leave room for frame steps around the distance that a speed
 * covers in a held or waited time.
 */
using UnityEngine;
using Xunit;

/// Level play through the engine's physics: keys move and throw, spikes kill, bounce and pass portals,
/// enemies kill on touch, skulls are picked up, walls stop, ice slides and portals carry players.
/// Game time starts 0.8 s before the tutorial closes; a player is protected and reloads for 1.5 s after spawning.
public class PhysicsTests {
	/// <summary>
	/// Keeps every placed player at height 0.5, the same height the other test files use.
	/// </summary>
	static void place (Player p, float x, float z) { p.transform.position = new Vector3(x, 0.5f, z); }

	[Fact]
	public void theKeyboardMovesAndThrowsForItsPlayer () {
		Run.level("CavernArena01", GameMode.Arena, PorcupineType.Yellow);
		Player yellow = Run.player(0);
		Run.keys("hold RightArrow 0.5");
		Assert.InRange(yellow.transform.position.x, -5.5f, -4.5f);
		Run.keys("press J");
		// The first J comes too early to throw; the second J, one second later, throws.
		Assert.False(yellow.weapon.gameObject.activeInHierarchy);
		Run.keys("wait 1", "press J");
		Assert.True(yellow.weapon.gameObject.activeInHierarchy);
		float x = yellow.weapon.transform.position.x;
		Run.keys("wait 0.2");
		// The spike covers 3.5 to 4.5 units in 0.2 s, a speed near 20 units per second.
		Assert.InRange(yellow.weapon.transform.position.x - x, 3.5f, 4.5f);
		Assert.False(yellow.isHoldingWeapon);
	}

	[Fact]
	public void twoHeldKeysMoveDiagonallyAndSlideAlongAWallWhileAPadStickMovesItsPorcupine () {
		Run.level("ForestArena01", GameMode.Arena, PorcupineType.Yellow, PorcupineType.Red);
		Player yellow = Run.player(0), red = Run.player(1);
		// Gives slot Two to pad 2 by hand, without the lobby, so the Joy2X axis steers Red.
		CustomInputManager.inputList[1].isSet = true;
		CustomInputManager.inputList[1].padIndex = 2;
		// Holding both keys moves the player on x and z in the same 0.3 s.
		Run.keys("hold DownArrow+RightArrow 0.3");
		Assert.InRange(yellow.transform.position.x, -8.1f, -7.7f);
		Assert.InRange(yellow.transform.position.z, 3.7f, 4.1f);
		// After a second against the left wall, DownArrow+LeftArrow still changes z, so the player
		// slides along the wall.
		Run.keys("hold LeftArrow 1", "hold DownArrow+LeftArrow 0.3");
		Assert.InRange(yellow.transform.position.z, 0.7f, 1.1f);
		Run.keys("axis Joy2X -1", "wait 0.3", "axis Joy2X 0");
		Assert.True(red.transform.position.x < 9.5f);
	}

	[Fact]
	public void aThrownSpikeKillsARivalWhoseSkullOnlyTheKillerPicksUp () {
		Run.level("CavernArena01", GameMode.Arena, PorcupineType.Yellow, PorcupineType.Red, PorcupineType.Blue);
		Player yellow = Run.player(0), red = Run.player(1), blue = Run.player(2);
		place(red, -5, 6);
		// RightArrow turns Yellow to face right before J, towards Red at (-5, 6).
		Run.keys("wait 1.5", "press RightArrow", "press J", "wait 0.8");
		Assert.True(red.isDead);
		Assert.Equal(1, yellow.kills);
		Skull skull = Assert.Single(Skull.skulls);
		Assert.Equal(PorcupineType.Yellow, skull.porcupineType);
		// Blue standing on the skull does not take it.
		place(blue, skull.transform.position.x, skull.transform.position.z);
		Run.keys("wait 0.1");
		Assert.Equal(0, blue.skulls);
		place(blue, 10, -6);
		// Yellow walks right onto its skull and takes it, which empties the static Skull.skulls
		// list.
		Run.keys("hold RightArrow 0.6");
		Assert.Equal(1, yellow.skulls);
		Assert.Empty(Skull.skulls);
	}

	[Fact]
	public void aWallStopsThePlayer () {
		Run.level("CavernArena01", GameMode.Arena, PorcupineType.Yellow);
		Player yellow = Run.player(0);
		Run.keys("hold LeftArrow 1");
		Assert.InRange(yellow.transform.position.x, -12.4f, -12.2f);
	}

	[Fact]
	public void aSpikeBouncesOffAnObstacle () {
		Run.level("CavernArena01", GameMode.Arena, PorcupineType.Yellow);
		Player yellow = Run.player(0);
		place(yellow, 0, 0);
		// The two taps, right and then down, set the heading of the throw. After the bounce, the
		// spike's forward is negative on both x and z.
		Host.hold(KeyCode.RightArrow, 0.02f);
		Host.hold(KeyCode.DownArrow, 0.02f);
		Run.keys("wait 1.5", "press J", "wait 0.25");
		Transform spike = yellow.weapon.transform;
		Assert.True(spike.forward.x < 0 && spike.forward.z < 0);
		Assert.True(spike.position.x < 4);
		Run.keys("wait 1");
		// A velocity of 0 a second later shows that the spike has come to rest.
		Assert.Equal(0f, yellow.weapon.velocity);
	}

	[Fact]
	public void aPortalSendsAThrownSpikeAndAWalkingPlayerOutOfTheOtherPortal () {
		Run.level("CavernArena01", GameMode.Arena, PorcupineType.Yellow);
		Player yellow = Run.player(0);
		// Yellow starts on the z = -7.5 line. The spike comes out of the other portal on z = 7.5,
		// still heading left along -x.
		place(yellow, -6, -7.5f);
		Run.keys("wait 1.5", "press J", "wait 0.3");
		Transform spike = yellow.weapon.transform;
		Assert.InRange(spike.position.x, 4f, 10.15f);
		Assert.Equal(7.5f, spike.position.z, 2);
		Assert.Equal(-1f, spike.forward.x, 2);
		Run.keys("hold LeftArrow 0.5");
		Assert.InRange(yellow.transform.position.x, 8f, 9.85f);
		Assert.Equal(7.5f, yellow.transform.position.z, 2);
	}

	[Fact]
	public void aPlayerOnIceSlidesUntilItLeavesTheIce () {
		Run.level("IceArena01", GameMode.Arena, PorcupineType.Yellow);
		Player yellow = Run.player(0);
		place(yellow, -6, 2);
		Run.keys("hold RightArrow 0.4");
		Assert.True(yellow.isOnIce);
		float x = yellow.transform.position.x;
		// With no key held, x still grows by more than 2 in 0.3 s while the player is on ice.
		Run.keys("wait 0.3");
		Assert.True(yellow.transform.position.x > x + 2);
		Run.keys("wait 1");
		Assert.False(yellow.isOnIce);
		x = yellow.transform.position.x;
		Run.keys("wait 0.3");
		// Once off the ice, the player stays put to two decimals over 0.3 s.
		Assert.Equal(x, yellow.transform.position.x, 2);
	}
}
