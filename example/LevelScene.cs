using System.Collections.Generic;
using UnityEngine;

/// One builder for the 21 level scenes: the arena (walls at x = ±13.1, z = -9.3 / 9.5, as Weapon hard-codes)
/// with a few obstacles by layout, the players' registry with its prefabs and spawn points, the level's
/// managers, generators and UI by mode and theme, and GameManager, which runs the level. Prefabs are kept
/// under an inactive holder so that they never run. Like the menu, it reads the mode, theme and players
/// from UIManager (set by the menu, or by a test before it loads a level).
public static class LevelScene {
	static readonly int weaponMask = LayerMask.GetMask("Default", "Player", "Enemy", "Obstacle");
	static readonly int obstacleMask = LayerMask.GetMask("Obstacle");

	public static void build (GameTheme theme, GameMode mode, int layout) {
		Managers.ensure();
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 30, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<Camera>().orthographicSize = 12;
		camera.AddComponent<CameraShake>();
		new GameObject("AnalyticsPlayers").AddComponent<AnalyticsPlayers>();
		UICamera cameraGUI = new GameObject("UI Camera").AddComponent<UICamera>();

		arena(layout);
		players(prefabs, mode);

		SkullGenerator skulls = new GameObject("SkullGenerator").AddComponent<SkullGenerator>();
		GameObject skull = collider(Art.child(prefabs, "Skull"), "Untagged", "Item", 1f, true);
		Art.fill(skull.AddComponent<Skull>());
		skulls.skullPrefab = skull;

		ComboGenerator combos = new GameObject("ComboGenerator").AddComponent<ComboGenerator>();
		combos.comboPool = new ComboText[4];
		for (int i = 0; i < combos.comboPool.Length; i++) {
			combos.comboPool[i] = Art.fill(Art.child(combos.transform, "Combo" + (i + 1)).AddComponent<ComboText>());
			combos.comboPool[i].gameObject.SetActive(false);
		}

		SpotlightManager spotlights = new GameObject("SpotlightManager").AddComponent<SpotlightManager>();
		spotlights.spotlightForest = new Spotlight[] { hidden<Spotlight>(spotlights.transform, "SpotlightForest") };
		spotlights.spotlightCavern = new Spotlight[] { hidden<Spotlight>(spotlights.transform, "SpotlightCavern") };
		spotlights.spotlightIce = new Spotlight[] { hidden<Spotlight>(spotlights.transform, "SpotlightIce") };
		spotlights.flashList = new Flash[3];
		for (int i = 0; i < spotlights.flashList.Length; i++) spotlights.flashList[i] = hidden<Flash>(spotlights.transform, "Flash" + (i + 1));

		GameObject crowd = new GameObject("BackgroundWolverines");
		crowd.AddComponent<BackgroundWolverines>();
		for (int i = 0; i < 4; i++) {
			GameObject wolverine = Art.child(crowd.transform, "Wolverine" + (i + 1));
			wolverine.transform.position = new Vector3(-12 + 8 * i, -5, 12);
			wolverine.AddComponent<Shake>();
		}

		PowerupManager powerups = new GameObject("PowerupManager").AddComponent<PowerupManager>();
		GameObject frag = collider(Art.child(prefabs, "WeaponFrag"), "Untagged", "Weapon", 0.5f, true);
		frag.AddComponent<WeaponFrag>();
		powerups.fragPrefab = frag;

		if (mode == GameMode.Singleplayer) enemies(prefabs);
		if (mode == GameMode.Arena) items(prefabs);
		if (theme == GameTheme.Cavern) {
			RockGenerator rocks = new GameObject("RockGenerator").AddComponent<RockGenerator>();
			rocks.rockPrefab = Art.child(prefabs, "Rock");
			Art.fill(rocks.rockPrefab.AddComponent<Rock>());
		}
		if (theme == GameTheme.Forest) stones(prefabs, mode);
		if (theme == GameTheme.Ice) {
			GameObject block = box("IceBlock", "Ice", new Vector3(-3.2f, 0.5f, 0), new Vector3(1.2f, 10, 1.2f), null);
			block.AddComponent<Rigidbody>().drag = 0.2f;
			IceBlock ice = Art.fill(block.AddComponent<IceBlock>());
			ice.startPosition = block.transform.position;
			GameObject lake = box("IceZone", "Ice", Vector3.zero, new Vector3(8, 10, 6), null);
			lake.layer = LayerMask.NameToLayer("Ignore Raycast");
			lake.GetComponent<BoxCollider>().isTrigger = true;
		}

		Portal a = portal("PortalA", new Vector3(-11.5f, 0, -7.5f), 90);
		Portal b = portal("PortalB", new Vector3(11.5f, 0, 7.5f), -90);
		a.conectedPortal = b;
		b.conectedPortal = a;
		a.transform.GetChild(0).GetComponent<Portal>().conectedPortal = b.transform.GetChild(0).GetComponent<Portal>();
		b.transform.GetChild(0).GetComponent<Portal>().conectedPortal = a.transform.GetChild(0).GetComponent<Portal>();
		GameObject whale = new GameObject("Whale");
		whale.transform.position = new Vector3(0, -5, -30);
		whale.AddComponent<Whale>();
		Art.child(whale.transform, "WhaleSprite");
		Art.fill(new GameObject("Blinking").AddComponent<Blinking>());

		ui(cameraGUI, mode);
	}

	/// Tall walls whose inner faces are the bounds Weapon bounces at, and a few obstacles by layout.
	static void arena (int layout) {
		Transform walls = new GameObject("Walls").transform;
		box("WallLeft", "Wall", new Vector3(-13.6f, 0, 0.1f), new Vector3(1, 10, 20.8f), walls);
		box("WallRight", "Wall", new Vector3(13.6f, 0, 0.1f), new Vector3(1, 10, 20.8f), walls);
		box("WallTop", "Wall", new Vector3(0, 0, 10f), new Vector3(28.2f, 10, 1), walls);
		box("WallBottom", "Wall", new Vector3(0, 0, -9.8f), new Vector3(28.2f, 10, 1), walls);
		if (layout == 0) {
			box("Rock1", "Obstacle", new Vector3(-5, 0, 4), new Vector3(2, 10, 2), walls);
			box("Rock2", "Obstacle", new Vector3(5, 0, -4), new Vector3(2, 10, 2), walls);
			box("Log", "Wood", new Vector3(5, 0, 4), new Vector3(3, 10, 1), walls);
		} else if (layout == 1) {
			box("Rock", "Obstacle", new Vector3(0, 0, 0), new Vector3(2, 10, 2), walls);
			box("Log1", "Wood", new Vector3(-6, 0, 0), new Vector3(1, 10, 4), walls);
			box("Log2", "Wood", new Vector3(6, 0, 0), new Vector3(1, 10, 4), walls);
		} else {
			box("Rock1", "Obstacle", new Vector3(-4, 0, -3), new Vector3(2, 10, 2), walls);
			box("Rock2", "Obstacle", new Vector3(4, 0, 3), new Vector3(2, 10, 2), walls);
			box("Log", "Wood", new Vector3(0, 0, 0), new Vector3(4, 10, 1), walls);
		}
	}

	/// PlayerCollection with a human and a bot prefab per colour and the 4 spawn points (Survival starts mid-arena).
	static void players (Transform prefabs, GameMode mode) {
		PlayerCollection collection = new GameObject("PlayerCollection").AddComponent<PlayerCollection>();
		collection.players = new List<Player>();
		collection.playersPrefab = new GameObject[6];
		collection.playerBotsPrefab = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			collection.playersPrefab[i] = player(prefabs, (PorcupineType)i, false);
			collection.playerBotsPrefab[i] = player(prefabs, (PorcupineType)i, true);
		}
		Vector3[] spawns = { new Vector3(-10, 0.5f, 6), new Vector3(10, 0.5f, -6), new Vector3(10, 0.5f, 6), new Vector3(-10, 0.5f, -6) };
		if (mode == GameMode.Singleplayer) spawns[0] = new Vector3(0, 0.5f, 0);
		collection.respawnList = points("SpawnPoints", spawns);
		Art.fill(collection);
	}

	/// A player prefab: the porcupine (Player or PlayerBot, its input, Rigidbody, collider tagged Player, child
	/// "Shadow") and, beside it so that it flies on its own, the spike (Weapon with a trigger for close calls).
	static GameObject player (Transform prefabs, PorcupineType type, bool bot) {
		GameObject root = Art.child(prefabs, (bot ? "Bot" : "Player") + type);
		GameObject body = collider(Art.child(root.transform, "Porcupine"), "Player", "Player", 0.8f, false);
		body.AddComponent<Rigidbody>();
		Art.child(body.transform, "Shadow");
		Player player = bot ? body.AddComponent<PlayerBot>() : body.AddComponent<Player>();
		player.type = type;
		if (bot) {
			((PlayerBot)player).shootLayerMask = obstacleMask;
			((PlayerBot)player).avoidanceLayerMask = obstacleMask;
		}
		GameObject spike = collider(Art.child(root.transform, "Spike"), "Untagged", "Weapon", 1f, true);
		player.weapon = spike.AddComponent<Weapon>();
		player.weapon.player = player;
		player.weapon.layerMask = weaponMask;
		Art.fill(player);
		Art.fill(player.weapon);
		return root;
	}

	/// EnemyManager with the five enemy prefabs (Minion, Shield, Fast, Helmet, Charge) and four doors.
	static void enemies (Transform prefabs) {
		EnemyManager manager = new GameObject("EnemyManager").AddComponent<EnemyManager>();
		manager.enemyPrefab = new GameObject[] {
			enemy<Minion>(prefabs, "Minion", 0.8f), enemy<Shield>(prefabs, "Shield", 1f), enemy<Fast>(prefabs, "Fast", 0.7f),
			enemy<Helmet>(prefabs, "Helmet", 0.8f), enemy<Charge>(prefabs, "Charge", 1f)
		};
		manager.numberOfEnemies = new int[] { 10, 3, 3, 3, 2 };
		manager.enemySpawnPoints = points("Doors", new Vector3[] {
			new Vector3(0, 0.5f, 8.2f), new Vector3(0, 0.5f, -8f), new Vector3(-12.2f, 0.5f, 0), new Vector3(12.2f, 0.5f, 0)
		});
	}

	/// An enemy prefab: the Enemy on the Rigidbody object, its collider (tagged Enemy) on the model child.
	static GameObject enemy<T> (Transform prefabs, string name, float radius) where T : Enemy {
		GameObject root = Art.child(prefabs, name);
		root.layer = LayerMask.NameToLayer("Enemy");
		root.AddComponent<Rigidbody>();
		T enemy = root.AddComponent<T>();
		enemy.modelTransform = collider(Art.child(root.transform, "Model"), "Enemy", "Enemy", radius, false).transform;
		if (enemy is Charge) (enemy as Charge).avoidanceLayerMask = obstacleMask;
		Art.fill(enemy);
		return root;
	}

	/// ItemManager with its item prefabs (a trigger tagged Item on the item's own object) and four spawn points.
	static void items (Transform prefabs) {
		ItemManager manager = new GameObject("ItemManager").AddComponent<ItemManager>();
		manager.itemStunPrefab = item<ItemStun>(prefabs, "ItemStun", ItemTypes.Stun);
		manager.itemSlowPrefab = item<BaseItem>(prefabs, "ItemSlow", ItemTypes.Slow);
		manager.itemHelmetPrefab = item<ItemHelmet>(prefabs, "ItemHelmet", ItemTypes.Helmet);
		manager.itemControlsPrefab = item<BaseItem>(prefabs, "ItemControls", ItemTypes.Controls);
		manager.itemShootsPrefab = item<BaseItem>(prefabs, "ItemShoots", ItemTypes.Shoots);
		manager.itemSpawnPoints = points("ItemSpawnPoints", new Vector3[] {
			new Vector3(0, 0, 6.5f), new Vector3(0, 0, -6.5f), new Vector3(-9, 0, 0), new Vector3(9, 0, 0)
		});
	}

	static GameObject item<T> (Transform prefabs, string name, ItemTypes type) where T : BaseItem {
		GameObject go = collider(Art.child(prefabs, name), "Item", "Item", 0.8f, true);
		T item = go.AddComponent<T>();
		item.currentType = type;
		Art.fill(item);
		return go;
	}

	/// StoneGenerator with its stone prefab (Stone with its sprite, a shadow sprite, a tall collider tagged
	/// Stone), placing stones clear of the spawn points: in Survival left and right of the middle, where the player
	/// starts and the enemies come in; else anywhere between them, so that the layout's obstacles and the bodies a
	/// round leaves behind never take all the room.
	static void stones (Transform prefabs, GameMode mode) {
		StoneGenerator generator = new GameObject("StoneGenerator").AddComponent<StoneGenerator>();
		GameObject stone = box("Stone", "Stone", Vector3.zero, new Vector3(1.6f, 10, 1.6f), prefabs);
		stone.AddComponent<tk2dSprite>();
		Art.child(stone.transform, "Shadow").AddComponent<tk2dSprite>();
		stone.AddComponent<Stone>();
		generator.stonePrefab = stone;
		generator.stoneAreas = mode == GameMode.Singleplayer ? new StoneGenerator.SpannableArea[] {
			new StoneGenerator.SpannableArea { spawnnableArea = new Rect(-8, -7, 4, 14), numberOfStones = 2 },
			new StoneGenerator.SpannableArea { spawnnableArea = new Rect(4, -7, 4, 14), numberOfStones = 2 }
		} : new StoneGenerator.SpannableArea[] {
			new StoneGenerator.SpannableArea { spawnnableArea = new Rect(-8, -7, 16, 14), numberOfStones = 4 }
		};
	}

	/// A portal: a trigger tagged Portal (spikes) and a smaller child trigger tagged PortalPlayer (players). Spikes keep
	/// their heading relative to the pair's rotations (Weapon), so the spike triggers share one rotation; players come
	/// out along their exit's forward (Player), so each player trigger faces into the arena by yaw.
	static Portal portal (string name, Vector3 position, float yaw) {
		GameObject go = collider(new GameObject(name), "Portal", null, 0.5f, true);
		go.transform.position = position;
		GameObject trigger = collider(Art.child(go.transform, "PlayerTrigger"), "PortalPlayer", null, 0.4f, true);
		trigger.transform.rotation = Quaternion.Euler(0, yaw, 0);
		trigger.AddComponent<Portal>();
		return go.AddComponent<Portal>();
	}

	/// The HUDs (each with its player's crowns), tutorial, results screens and GameManager.
	static void ui (UICamera cameraGUI, GameMode mode) {
		Transform root = new GameObject("UI Root").transform;
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.huds = new PlayerHUD[4];
		game.crowns = new PlayerCrowns[4];
		for (int i = 0; i < 4; i++) {
			PlayerHUD hud = Art.child(root, "PlayerHUD" + (i + 1)).AddComponent<PlayerHUD>();
			hud.mode = mode;
			Art.fill(hud);
			hud.score.gameObject.name = "score" + (i + 1);
			hud.scoreShadow.gameObject.name = "scoreShadow" + (i + 1);
			PlayerCrowns crowns = Art.child(hud.transform, "PlayerCrowns").AddComponent<PlayerCrowns>();
			Art.fill(crowns, 6, new Dictionary<string, int> { { "crowns", 7 } });
			foreach (UISprite crown in crowns.crowns) crown.transform.localScale = Vector3.zero;
			game.huds[i] = hud;
			game.crowns[i] = crowns;
		}

		game.playersScore = Art.child(root, "PlayersScore").AddComponent<PlayersScore>();
		game.playersScore.firstPlace = Art.fill(Art.child(game.playersScore.transform, "FirstPlace").AddComponent<FirstPlace>());
		Art.fill(game.playersScore, 6, new Dictionary<string, int> { { "players", 3 }, { "medals", 4 } });
		game.playersScore.gameObject.SetActive(false);
		game.playersDraw = Art.fill(Art.child(root, "PlayersDraw").AddComponent<PlayersDraw>(), 4);
		game.playersDraw.gameObject.SetActive(false);

		TutorialUI tutorial = Art.child(root, "TutorialUI").AddComponent<TutorialUI>();
		tutorial.cameraGUI = cameraGUI;
		tutorial.background = ((UISprite)Art.make(typeof(UISprite), tutorial.transform, "background")).gameObject;
		tutorial.feedbackUI = Art.child(tutorial.transform, "feedbackUI");
		tutorial.feedbackBackground = (UISprite)Art.make(typeof(UISprite), tutorial.feedbackUI.transform, "feedbackBackground");
		tutorial.feedback = Art.child(tutorial.feedbackUI.transform, "feedback");
		string[] handlers = { "giveFeedback", "feedbackNotNow", "feedbackDontAskAgain" };
		tutorial.feedbackButtons = new GameObject[handlers.Length];
		for (int i = 0; i < handlers.Length; i++) {
			GameObject button = Art.child(tutorial.feedback.transform, handlers[i]);
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = tutorial.gameObject;
			message.functionName = handlers[i];
			button.AddComponent<UIButtonKeys>();
			tutorial.feedbackButtons[i] = button;
		}
		for (int i = 0; i < handlers.Length; i++) {
			UIButtonKeys keys = tutorial.feedbackButtons[i].GetComponent<UIButtonKeys>();
			keys.selectOnUp = keys.selectOnLeft = tutorial.feedbackButtons[(i + handlers.Length - 1) % handlers.Length];
			keys.selectOnDown = keys.selectOnRight = tutorial.feedbackButtons[(i + 1) % handlers.Length];
		}
		tutorial.feedbackUI.SetActive(false);
		Art.fill(tutorial);
	}

	static T hidden<T> (Transform parent, string name) where T : Component {
		T c = Art.child(parent, name).AddComponent<T>();
		c.gameObject.SetActive(false);
		return c;
	}

	static Transform[] points (string name, Vector3[] positions) {
		Transform parent = new GameObject(name).transform;
		Transform[] list = new Transform[positions.Length];
		for (int i = 0; i < positions.Length; i++) {
			list[i] = Art.child(parent, name + (i + 1)).transform;
			list[i].position = positions[i];
		}
		return list;
	}

	/// A solid box on the Obstacle layer (walls, obstacles, stones, ice blocks).
	static GameObject box (string name, string tag, Vector3 position, Vector3 size, Transform parent) {
		GameObject go = Art.child(parent, name);
		go.transform.position = position;
		go.tag = tag;
		go.layer = LayerMask.NameToLayer("Obstacle");
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	/// Gives go a sphere collider (radius > 0) and, where given, a tag and layer.
	static GameObject collider (GameObject go, string tag, string layer, float radius, bool trigger) {
		if (tag != null) go.tag = tag;
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		if (radius > 0) {
			SphereCollider c = go.AddComponent<SphereCollider>();
			c.radius = radius;
			c.isTrigger = trigger;
		}
		return go;
	}
}
