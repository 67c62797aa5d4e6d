using UnityEngine;
using Xunit;

/// Fights in a level run from the start (Cavern: no stones in the way). Test setup places the porcupines in a
/// line along z = 8.5, clear of obstacles and portals; the player (slot One, Yellow, at x = 10) throws with J,
/// to the left as it last faced. A spike bounces off the left wall, comes back along the line and stops after
/// the right wall; a thrower who stepped down out of the line picks it up there.
public class CombatTests {
	/// The level as the menu leaves it, played past the spawn protection and the reload (1.5 s).
	static void start (string scene, GameMode mode, params PorcupineType[] types) {
		Run.level(scene, mode, types);
		Run.keys("wait 1.5");
	}

	static Player placed (int slot, float x, float z) {
		Player p = Run.player(slot);
		p.transform.position = new Vector3(x, 0.5f, z);
		return p;
	}

	[Fact]
	public void aSpikeKillShakesTheCameraIsRecordedAndOffTheWallKillsItsThrower () {
		start("CavernArena01", GameMode.Arena, PorcupineType.Yellow, PorcupineType.Red);
		Player thrower = placed(0, 10, 8.5f), rival = placed(1, 7, 8.5f);
		int selfKills = Player.totalSelfKills;
		Run.keys("press J", "wait 0.06");
		Assert.True(rival.isDead);
		Assert.NotEqual(0f, Camera.main.transform.localPosition.x); // along the spike (an item drop shakes along z)
		AnalyticsPlayers analytics = AnalyticsPlayers.Instance;
		Assert.Equal(new[] { InputIndex.Two }, analytics.deathPlayers);
		Assert.Equal(new[] { DeathType.SpikeOther }, analytics.deathTypes);
		Assert.Equal(7f, analytics.deathPositions[0].x, 0);
		Run.keys("wait 2.5"); // the thrower stayed in the line
		Assert.True(thrower.isDead);
		Assert.Equal(DeathType.SpikeSelf, thrower.deathType);
		Assert.Equal(selfKills + 1, Player.totalSelfKills);
		Assert.Single(analytics.deathPlayers);
		Assert.Equal(1, thrower.kills);
	}

	[Fact]
	public void threeKillsOfOneThrowPopCombosSpotlightTheKillerAndGiveLongshotAtThePickup () {
		start("CavernArena01", GameMode.Arena, PorcupineType.Yellow, PorcupineType.Red, PorcupineType.Green, PorcupineType.Blue);
		Player killer = placed(0, 10, 8.5f);
		placed(1, 7, 8.5f); placed(2, 4, 8.5f); placed(3, 1, 8.5f);
		Run.keys("press J", "hold DownArrow 0.1", "wait 0.4");
		Assert.Equal(3, killer.kills);
		Assert.Contains("label text: 2", Run.screen());
		Assert.Contains("label text: 3", Run.screen());
		Spotlight spotlight = SpotlightManager.Instance.spotlightCavern[0];
		Assert.True(spotlight.gameObject.activeSelf);
		Assert.Equal(killer.transform.position.x, spotlight.transform.position.x, 3);
		Assert.Equal(killer.transform.position.z, spotlight.transform.position.z, 3);
		Run.keys("wait 2.3"); // the spike is back: the power-up won while it was out comes with it
		Assert.True(killer.isHoldingWeapon);
		Assert.Equal(PowerUpType.Longshot, killer.currentPowerUpType);
		Assert.True(spotlight.gameObject.activeSelf);
		Run.keys("press J"); // downwards, as the killer last moved
		Assert.Equal(34f, killer.weapon.velocity, 3);
		Run.keys("wait 0.6");
		Assert.False(spotlight.gameObject.activeSelf);
	}

	[Fact]
	public void aLastManHelmetTakesTheHitAndSendsTheSpikeBack () {
		start("CavernLastMan01", GameMode.Deathmatch, PorcupineType.Yellow, PorcupineType.Red);
		Player thrower = placed(0, 10, 8.5f), rival = placed(1, 3, 8.5f);
		Assert.True(thrower.helmet.gameObject.activeSelf);
		Assert.True(rival.helmet.gameObject.activeSelf);
		Run.keys("press J", "wait 0.6");
		Assert.False(rival.isDead);
		Assert.False(rival.helmet.gameObject.activeSelf);
		Assert.True(thrower.helmet.gameObject.activeSelf);
		Assert.Equal(0f, thrower.weapon.velocity);
		Assert.True(thrower.weapon.transform.forward.x > 0.9f);
		Assert.Equal(0, thrower.kills);
	}

	[Fact]
	public void anArenaRivalRespawnsAfterFiveSecondsAtItsSpawnPointProtected () {
		start("CavernArena01", GameMode.Arena, PorcupineType.Yellow, PorcupineType.Red);
		Player thrower = placed(0, 10, 8.5f), rival = placed(1, 7, 8.5f);
		Run.keys("press J", "hold DownArrow 0.1", "wait 4.7");
		Assert.True(rival.isDead);
		Assert.True(thrower.isHoldingWeapon);
		Run.keys("wait 0.3");
		Assert.False(rival.isDead);
		Assert.True(rival.isProtected);
		Assert.Equal(PlayerCollection.Instance.respawnList[1].position.x, rival.transform.position.x, 3);
		Assert.Equal(PlayerCollection.Instance.respawnList[1].position.z, rival.transform.position.z, 3);
		Run.keys("press J", "wait 0.7"); // down the x = 10 line, through the spawn point (10, -6)
		Assert.True(thrower.weapon.transform.position.z < rival.transform.position.z - 1f);
		Assert.False(rival.isDead);
		Assert.Equal(1, rival.deaths);
		Assert.Equal(1, thrower.kills);
	}
}
