using UnityEngine;
using Xunit;

/// Level props with rules: Forest stones that a spike breaks in two hits, Cavern earthquakes whose falling rocks
/// stun, the Ice block that a spike pushes and the walls bounce back. Setup places the player, keys throw.
public class PropsTests {
	static Player placed (float x, float z) {
		Player p = Run.player(0);
		p.transform.position = new Vector3(x, 0.5f, z);
		return p;
	}

	[Fact]
	public void stonesStandClearAndBreakAtTheSecondSpikeHitThenFadeOut () {
		Run.level("ForestArena01", GameMode.Arena, PorcupineType.Yellow);
		Stone[] stones = Object.FindObjectsOfType<Stone>();
		Assert.Equal(4, stones.Length);
		foreach (Stone s in stones) {
			s.collider.enabled = false;
			Assert.False(Physics.CheckSphere(new Vector3(s.transform.position.x, 0.5f, s.transform.position.z), 1.5f));
			s.collider.enabled = true;
		}
		Stone stone = stones[2]; // right of the middle: the spike comes back into the arena
		tk2dSprite sprite = stone.GetComponent<tk2dSprite>();
		GameObject shadow = stone.transform.GetChild(0).gameObject;
		placed(stone.transform.position.x - 4, stone.transform.position.z);
		Run.keys("wait 1.5", "press RightArrow", "press J", "hold DownArrow 0.2", "wait 0.5");
		Assert.Equal(1, stone.hitCount);
		Assert.EndsWith("_Quebrada", sprite.spriteName);
		Assert.False(stone.collider.isTrigger);
		Run.keys("hold UpArrow 0.2", "press RightArrow", "press J", "wait 0.1"); // back over the stopped spike
		Assert.Equal(2, stone.hitCount);
		Assert.True(stone.collider.isTrigger);
		Assert.Equal("stoneFragments", sprite.spriteName);
		Assert.True(stone.gameObject.activeSelf);
		Assert.False(shadow.activeSelf);
		Run.keys("wait 2");
		Assert.InRange(sprite.color.a, 0.4f, 0.6f);
		Run.keys("wait 2.1");
		Assert.False(stone.gameObject.activeSelf);
	}

	[Fact]
	public void aRockOfTheEarthquakeStunsThePlayerItLandsOn () {
		Run.level("CavernArena01", GameMode.Arena, PorcupineType.Yellow);
		Rock rock = null;
		for (int i = 0; i < 600 && rock == null; i++) {
			Run.keys("wait 0.1");
			rock = Object.FindObjectOfType<Rock>();
		}
		Assert.NotNull(rock);
		Assert.True(SoundManager.Instance.cavernEarthquake.isPlaying);
		Assert.False(rock.rockSprite.gameObject.activeSelf); // only the shadow grows at first
		Player yellow = placed(rock.transform.position.x, rock.transform.position.z);
		Run.keys("wait 0.5");
		Assert.Equal(0, yellow.stunCount);
		Run.keys("wait 0.7");
		Assert.Equal(1, yellow.stunCount);
		Assert.True(yellow.stunTimer > 0);
		Assert.False(rock.gameObject.activeSelf);
	}

	[Fact]
	public void aSpikePushesTheIceBlockWhichBouncesOffTheWall () {
		Run.level("IceArena01", GameMode.Arena, PorcupineType.Yellow);
		IceBlock block = Object.FindObjectOfType<IceBlock>();
		placed(-3.2f, 6);
		Run.keys("wait 1.5", "press DownArrow", "press J", "wait 0.3");
		Assert.True(block.rigidbody.velocity.z < -9);
		Run.keys("wait 1");
		Assert.True(block.rigidbody.velocity.z > 7);
		Assert.InRange(block.transform.position.z, -8.2f, -4f);
	}
}
