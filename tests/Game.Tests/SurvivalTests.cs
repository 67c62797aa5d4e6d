using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// Survival waves: enemies from the doors chase the player, spikes kill them, dead ones leave a grey skull and
/// go back to their pool, and the first enemy to reach the player ends the run.
public class SurvivalTests {
	static List<Enemy> active () { return new List<Enemy>(Object.FindObjectsOfType<Enemy>()); }

	static bool atADoor (Enemy enemy) {
		foreach (Transform door in EnemyManager.Instance.enemySpawnPoints)
			if (Vector3.Distance(door.position, enemy.transform.position) < 0.1f) return true;
		return false;
	}

	/// A survival level with no waves of its own and one enemy of type T sent out at the top door; an untouchable
	/// player (protected once the start's protection is over) is not hunted, so the enemy waits at its door.
	static T lone<T> (bool untouchable = false) where T : Enemy {
		Run.level("ForestSingleplayer", GameMode.Singleplayer, PorcupineType.Yellow);
		EnemyManager.Instance.enabled = false;
		if (untouchable) {
			Run.keys("wait 1.5");
			Run.player(0).isProtected = true;
		}
		T enemy = EnemyManager.Instance.GetComponentsInChildren<T>(true)[0];
		enemy.activate(EnemyManager.Instance.enemySpawnPoints[0].position);
		return enemy;
	}

	[Fact]
	public void enemiesComeOutOfTheDoorsDieToSpikesComeBackFromThePoolAndEndTheRunOnTouch () {
		Run.level("ForestSingleplayer", GameMode.Singleplayer, PorcupineType.Yellow);
		Run.keys("wait 1");
		Enemy first = Assert.Single(active());
		Assert.True(atADoor(first));
		Assert.Contains("enemies alive: 1", Run.screen());
		Run.keys("wait 2");
		Assert.True(Vector3.Distance(first.transform.position, Run.player(0).transform.position) < 6f);

		Run.keys("press UpArrow", "press J", "wait 0.1");
		Assert.Equal(Enemy.EnemyAction.DeadPush, first.currentAction);
		Assert.Contains("alive, kills 1, skulls 0", Run.screen());
		Run.keys("hold LeftArrow 0.3", "wait 1"); // out of the way of the spike coming back off the wall
		Assert.False(first.gameObject.activeSelf);
		Skull skull = Assert.Single(Skull.skulls);
		Assert.Equal(PorcupineType.None, skull.porcupineType);
		Assert.True(Vector3.Distance(skull.transform.position, first.transform.position) < 0.5f);
		Run.keys("hold RightArrow 0.3", "hold UpArrow 0.85"); // over the skull
		Assert.Contains("kills 1, skulls 1", Run.screen());
		Assert.Empty(Skull.skulls);

		Run.keys("hold LeftArrow 1.2", "wait 4.2"); // to the far corner: the next enemy comes out at 6 s, the third at 11 s
		Assert.True(first.gameObject.activeSelf);
		Assert.Equal(Enemy.EnemyAction.Spawn, first.currentAction);
		Assert.True(atADoor(first));
		Enemy second = active().Find(e => e != first);
		Run.keys("wait 1"); // the second one reaches the player
		Assert.Contains("dead, kills 1", Run.screen());
		Assert.Equal(Enemy.EnemyAction.KeepFollowing, second.currentAction);
		Run.keys("wait 6"); // past the tick at 16 s, which would bring two
		Assert.True(Vector3.Distance(first.transform.position, Run.player(0).transform.position) < 2.5f);
		Assert.Contains("enemies alive: 2", Run.screen());
	}

	[Fact]
	public void wavesTickEveryFiveSecondsHeldByTheOpeningCapAndEveryFourthBringsTwo () {
		Run.level("ForestSingleplayer", GameMode.Singleplayer, PorcupineType.Yellow);
		Run.keys("wait 1.5");
		Run.player(0).isProtected = true; // untouchable, so that the waves go on
		Assert.Equal(1, Enemy.totalMinionsCreated);
		Run.keys("wait 4.5");
		Assert.Equal(1, Enemy.totalMinionsCreated); // the tick at 6 s waits under the opening cap of one
		foreach (Enemy e in active()) e.kill(Vector3.forward);
		Run.keys("wait 5");
		Assert.Equal(2, Enemy.totalMinionsCreated);
		foreach (Enemy e in active()) e.kill(Vector3.forward);
		Run.keys("wait 5");
		Assert.Equal(3, Enemy.totalMinionsCreated);
		Run.keys("wait 1.5");
		Assert.Equal(4, Enemy.totalMinionsCreated); // every fourth tick brings a second one 1.5 s later
		List<Enemy> pair = active().FindAll(e => e.currentAction == Enemy.EnemyAction.Spawn || e.currentAction == Enemy.EnemyAction.Move);
		Assert.Equal(2, pair.Count);
		Assert.NotEqual(pair[0].transform.position, pair[1].transform.position);
	}

	[Fact]
	public void aSpikeBouncesOffAShieldItKillsAndKillsItsThrowerAsAWolverineDeathUnlessLongshot () {
		foreach (bool longshot in new[] { false, true }) {
			Shield shield = lone<Shield>();
			Run.keys("wait 2");
			if (longshot) Run.player(0).activatePowerUp(PowerUpType.Longshot);
			Run.keys("press UpArrow", "press J", "wait 0.5");
			Assert.Equal(Enemy.EnemyAction.DeadPush, shield.currentAction);
			Assert.Contains("dead, kills 1", Run.screen());
			Assert.Equal(longshot ? DeathType.SpikeSelf : DeathType.SpikeWolverine, Run.player(0).deathType);
		}
	}

	[Fact]
	public void aHelmetEnemyLosesItsHelmetToTheFirstSpikeAndDiesToTheNext () {
		Helmet helmet = lone<Helmet>(true);
		Run.keys("wait 1.8", "press UpArrow", "press J", "wait 0.5");
		Assert.False(helmet.helmet.gameObject.activeSelf);
		Assert.Equal(Enemy.EnemyAction.Move, helmet.currentAction);
		Assert.Equal(0, Run.player(0).kills);
		Assert.True(Run.player(0).weapon.transform.forward.z < 0); // bounced back
		Run.keys("wait 1", "hold UpArrow 0.35", "press J", "wait 0.5");
		Assert.Equal(Enemy.EnemyAction.DeadPush, helmet.currentAction);
		Assert.Equal(1, Run.player(0).kills);
	}

	[Fact]
	public void aChargeWindsUpUnhurtRushesIntoAWallDiesToASpikeWhileStunnedAndComesBackWhole () {
		Charge charge = lone<Charge>();
		Run.keys("wait 1.7");
		Assert.True(charge.isCharging);
		Assert.Equal(Enemy.EnemyAction.DoNothing, charge.currentAction);
		Run.keys("press UpArrow", "press J", "wait 0.1");
		Assert.Equal(Enemy.EnemyAction.DoNothing, charge.currentAction);
		Assert.Equal(0, Run.player(0).kills);
		Run.keys("hold RightArrow 0.3", "wait 1.4");
		Assert.False(charge.isCharging);
		Assert.Equal(Enemy.EnemyAction.DoNothing, charge.currentAction);
		Assert.True(charge.transform.position.z < -8f);
		Run.keys("hold LeftArrow 0.3", "hold UpArrow 0.3", "press DownArrow", "press J", "wait 0.7");
		Assert.Equal(Enemy.EnemyAction.DeadPush, charge.currentAction);
		Assert.Contains("alive, kills 1", Run.screen());
		Run.keys("wait 0.6");
		Assert.False(charge.gameObject.activeSelf);
		Assert.Single(Skull.skulls);
		charge.activate(EnemyManager.Instance.enemySpawnPoints[0].position); // as the pool does, within the stun
		Run.keys("wait 1.7");
		Assert.True(charge.modelTransform.gameObject.activeSelf && charge.isCharging);
		Run.keys("wait 1.5"); // it runs the player down
		Assert.Contains("dead, kills 1", Run.screen());
	}

	[Fact]
	public void aChargeSentOutWhileNoPlayerCanBeHuntedWaitsAndThenHunts () {
		Charge charge = lone<Charge>(true);
		Run.keys("wait 2");
		Assert.DoesNotContain(Host.logs, line => line.Contains("NullReferenceException"));
		Run.player(0).isProtected = false;
		Run.keys("wait 1.7");
		Assert.True(charge.isCharging);
	}

	[Fact]
	public void aChargeRushingIntoAWallOffItsCentreIsStunnedWhereItHits () {
		Charge charge = lone<Charge>();
		Run.keys("hold RightArrow 0.15", "wait 1.6", "hold LeftArrow 0.3", "wait 1.8"); // wound up at x = 1.5, then out of the way
		Assert.Equal(Enemy.EnemyAction.DoNothing, charge.currentAction);
		Assert.InRange(charge.transform.position.x, 2f, 4f);
		Assert.True(charge.transform.position.z < -8f);
	}
}
