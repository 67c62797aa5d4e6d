/*
 * Builds the menu scene entirely in code: it creates game objects, adds MenuManager and the
 * selector components, and assigns their fields directly. Each screen helper returns what it made
 * so that build can store it on MenuManager. Small helpers (child, add, label, labels, sprites)
 * name and parent every object, while dialog and buttons make the NGUI dialogs whose buttons
 * message MenuManager's object. Art.fill runs after the explicit assignments and only fills art
 * fields that are still empty, so everything set by hand keeps its value.
 */
using System.Collections.Generic;
using UnityEngine;

/// The menu scene `Menu`, built in code: cameras, the intro, the four dialogs with their NGUI buttons, the
/// game-mode, single-player, lobby and theme screens (laid out 1920 apart inside the container that
/// MenuManager slides), and MenuManager with the SoundManager, ParticleManager and FadeManager prefabs.
public static class MenuScene {
	/// <summary>
	/// The order sets each colour slot's index in the animator arrays that porcupines returns; six
	/// entries make six slots.
	/// </summary>
	static readonly string[] colours = { "Yellow", "Red", "Green", "Blue", "Orange", "Pink" };
	/// <summary>
	/// Index k here is the theme container's index in themeSelector; the fourth entry gets no
	/// picture sprite and only one layout button.
	/// </summary>
	static readonly string[] themes = { "Forest", "Ice", "Cavern", "Random" };

	public static void build () {
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<AudioListener>();

		Transform ui = new GameObject("UI Root").transform;
		// The UI camera is a child of UI Root with its own Camera, and MenuManager and no other
		// component here receives it.
		UICamera cameraGUI = add<UICamera>(ui, "Camera");
		cameraGUI.gameObject.AddComponent<Camera>();

		MenuManager m = new GameObject("MenuManager").AddComponent<MenuManager>();
		GameObject target = m.gameObject;
		m.cameraGUI = cameraGUI;
		// These are the inactive templates under the Managers holder, not running instances; the
		// first call creates that holder with all three templates.
		m.audioManagerPrefab = Managers.prefab("SoundManager");
		m.fadeManagerPrefab = Managers.prefab("FadeManager");
		m.particleManagerPrefab = Managers.prefab("ParticleManager");

		// The intro starts inactive, as do all four dialog roots.
		m.intro = child(ui, "Intro", false);
		m.pressStart = label(m.intro.transform, "PressStart", "Press start (A / J)");
		m.updateLabel = label(m.intro.transform, "UpdateLabel", "Checking for updates");

		m.quitUI = dialog(ui, "Quit", "Quit the game?", out m.quitBackground, out m.quitPanel);
		// Each pair is button text, then handler name; UIButtonMessage calls that handler on
		// MenuManager's object. The update and release dialogs share the same two handlers, and
		// their buttons sit under different panels.
		m.quitButtons = buttons(m.quitPanel, target, false, "Quit", "quit", "Cancel", "cancelQuit");
		m.updateUI = dialog(ui, "Update", "An update is available", out m.updateBackground, out m.updatePanel);
		m.updateButtons = buttons(m.updatePanel, target, false, "Update", "updateClick", "Not now", "notNowClick");
		m.releaseUI = dialog(ui, "Release", "The full game is out", out m.releaseBackground, out m.releasePanel);
		m.releaseSprite = add<UISprite>(m.releasePanel.transform, "ReleaseSprite").gameObject;
		m.releaseButtons = buttons(m.releasePanel, target, false, "Get it", "updateClick", "Not now", "notNowClick");
		m.feedbackUI = dialog(ui, "Feedback", "Tell us what you think?", out m.feedbackBackground, out m.feedback);
		m.feedbackButtons = buttons(m.feedback, target, true, "Give feedback", "giveFeedback", "Not now", "feedbackNotNow", "Don't ask again", "feedbackDontAskAgain");

		m.menu = add<UIPanel>(ui, "Menu");
		m.feedbackPanel = child(m.menu.transform, "FeedbackPanel", true);
		m.earlyAccessPanel = child(m.menu.transform, "EarlyAccessPanel", true);
		// The Menu panel and its three children are active; the screens placed inside Container
		// start inactive.
		m.container = child(m.menu.transform, "Container", true);
		Transform container = m.container.transform;
		m.gameModesSelector = gameModes(container);
		m.singlePlayerSelector = singleplayer(container);
		m.multiplayerSelector = multiplayer(container);
		m.themeSelectorSingleplayer = themeSelector(container, true);
		m.themeSelectorMultiplayer = themeSelector(container, false);
		// Must come last so it sees every field assigned above; leftover empty art arrays on
		// MenuManager get 2 elements.
		Art.fill(m, 2);
	}

	static GameModesSelector gameModes (Transform container) {
		GameModesSelector s = add<GameModesSelector>(container, "GameModes");
		// Left at local position 0, so it is the first slot in Container.
		s.gameObject.SetActive(false);
		Transform t = s.transform;
		s.selectedGameMode = label(t, "SelectedGameMode", "Survival");
		s.selectedGameModeShadow = label(t, "SelectedGameModeShadow", "");
		s.playerNum = label(t, "PlayerNum", "singleplayer");
		string[] names = { "Survival", "Arena", "LastMan" };
		s.gameModes = new GameObject[3];
		s.gameModesAnimators = new Animator[3];
		s.platesGameModes = new UIPanel[3];
		// Index i follows names: 0 Survival, 1 Arena, 2 LastMan. The option sprites below hang off
		// plates 1 and 2.
		for (int i = 0; i < 3; i++) {
			s.gameModes[i] = child(t, names[i], true);
			s.gameModesAnimators[i] = add<Animator>(s.gameModes[i].transform, names[i] + "Animator");
			s.platesGameModes[i] = add<UIPanel>(t, names[i] + "Plate");
		}
		Transform arena = add<UISprite>(s.platesGameModes[1].transform, "ArenaOptions").transform;
		s.arenaOptionsSprite = arena.GetComponent<UISprite>();
		s.arenaTimeOption = labels(arena, "ArenaTime", "3 minutes", "5 minutes", "7 minutes");
		// Each shadow list has as many labels as its option list, all with empty text.
		s.arenaTimeShadow = labels(arena, "ArenaTimeShadow", "", "", "");
		s.arenaBotsOption = labels(arena, "ArenaBots", "No bots", "1 bot", "2 bots", "3 bots");
		s.arenaBotsShadow = labels(arena, "ArenaBotsShadow", "", "", "", "");
		// One arrow per option row: 2 for Arena (time, bots), 3 for LastMan (crowns, helmets,
		// bots).
		s.arenaOptionLeftArrow = sprites(arena, "ArenaLeftArrow", 2);
		s.arenaOptionRightArrow = sprites(arena, "ArenaRightArrow", 2);
		Transform lastMan = add<UISprite>(s.platesGameModes[2].transform, "LastManOptions").transform;
		s.lastManOptionsSprite = lastMan.GetComponent<UISprite>();
		s.lastManCrownsOption = labels(lastMan, "LastManCrowns", "3 crowns", "5 crowns", "7 crowns");
		s.lastManCrownsShadow = labels(lastMan, "LastManCrownsShadow", "", "", "");
		s.lastManHelmetsOption = labels(lastMan, "LastManHelmets", "No helmets", "Helmets");
		s.lastManHelmetsShadow = labels(lastMan, "LastManHelmetsShadow", "", "");
		s.lastManBotsOption = labels(lastMan, "LastManBots", "No bots", "1 bot", "2 bots", "3 bots");
		s.lastManBotsShadow = labels(lastMan, "LastManBotsShadow", "", "", "", "");
		s.lastManOptionLeftArrow = sprites(lastMan, "LastManLeftArrow", 3);
		s.lastManOptionRightArrow = sprites(lastMan, "LastManRightArrow", 3);
		return Art.fill(s, 2);
	}

	static SingleplayerSelector singleplayer (Transform container) {
		SingleplayerSelector s = add<SingleplayerSelector>(container, "Singleplayer");
		// This screen carries its own CustomInputManager, with no index set here.
		s.gameObject.AddComponent<CustomInputManager>();
		s.gameObject.SetActive(false);
		s.transform.localPosition = new Vector3(1920, 0, 0);
		s.singleplayerPressA = label(s.transform, "PressA", "A / J: choose your porcupine").gameObject;
		s.singleplayerReady = label(s.transform, "Ready", "Ready!").gameObject;
		s.singleplayerPorcupines = porcupines(s.transform, "");
		// singleplayerBlockedSprites gets 2 elements; other empty art arrays get 6.
		return Art.fill(s, 6, new Dictionary<string, int> { { "singleplayerBlockedSprites", 2 } });
	}

	static MultiplayerSelector multiplayer (Transform container) {
		MultiplayerSelector s = add<MultiplayerSelector>(container, "Lobby");
		s.gameObject.SetActive(false);
		s.transform.localPosition = new Vector3(1920, 0, 0);
		s.start = label(s.transform, "Start", "A / J: start").gameObject;
		s.players = new PlayerSelector[4];
		for (int i = 0; i < 4; i++) {
			string p = "P" + (i + 1);
			PlayerSelector ps = add<PlayerSelector>(s.transform, "Player" + (i + 1));
			// Spreads the four slots 480 apart around the centre: x = -720, -240, 240, 720.
			ps.transform.localPosition = new Vector3(-720 + 480 * i, 0, 0);
			// Expects the PlayerSelector's object to already carry a CustomInputManager, since
			// none is added here; slot i reads input index i.
			ps.GetComponent<CustomInputManager>().index = (InputIndex)i;
			Transform t = ps.transform;
			ps.pressA = label(t, p + "PressA", "A: join").gameObject;
			ps.pressAJ = label(t, p + "PressAJ", "A / J: join").gameObject;
			ps.selectA = label(t, p + "SelectA", "A: select").gameObject;
			ps.selectJ = label(t, p + "SelectJ", "J: select").gameObject;
			ps.ready = label(t, p + "Ready", "Ready!").gameObject;
			ps.bot = label(t, p + "Bot", "Bot").gameObject;
			ps.porcupineContainer = child(t, p + "Porcupines", true);
			// The P1..P4 prefix keeps the colour slot names distinct between the four players.
			ps.porcupines = porcupines(ps.porcupineContainer.transform, p);
			s.players[i] = Art.fill(ps, 6, new Dictionary<string, int> { { "blockedSprites", 2 } });
		}
		return s;
	}

	/// One slot per colour, named and labelled with it; the selectors toggle and slide the slot, the parent of the animator.
	static Animator[] porcupines (Transform parent, string prefix) {
		Animator[] list = new Animator[colours.Length];
		for (int i = 0; i < list.Length; i++) {
			// With the empty singleplayer prefix the slot is named just by colour, such as Yellow;
			// in the lobby, prefix P2 gives P2Yellow.
			UILabel slot = label(parent, prefix + colours[i], colours[i]);
			list[i] = add<Animator>(slot.transform, colours[i] + "Animator");
		}
		return list;
	}

	static ThemesSelector themeSelector (Transform container, bool single) {
		ThemesSelector s = add<ThemesSelector>(container, single ? "SingleplayerThemes" : "MultiplayerThemes");
		s.gameObject.SetActive(false);
		// Both theme screens share x = 3840, one slot beyond the singleplayer and lobby screens at
		// 1920.
		s.transform.localPosition = new Vector3(3840, 0, 0);
		s.isSinglePlayer = single;
		// Multiplayer gets three more CustomInputManagers, with indices 1, 2 and 3; singleplayer
		// gets none.
		for (int i = 1; i < 4 && !single; i++) s.gameObject.AddComponent<CustomInputManager>().index = (InputIndex)i;
		int layouts = single ? 1 : 3;
		s.containersThemes = new GameObject[4];
		s.spriteThemePanel = new UIPanel[4];
		s.layoutThemePanel = new UIPanel[4];
		s.spriteThemes = new UISprite[3];
		UILabel[][] names = new UILabel[4][], shadows = new UILabel[4][];
		for (int k = 0; k < 4; k++) {
			GameObject box = s.containersThemes[k] = child(s.transform, themes[k], true);
			// The first theme container sits at x = 0 and the other three all at x = 1920 inside
			// the screen; singleplayer moves them all down 105.
			box.transform.localPosition = new Vector3(k == 0 ? 0 : 1920, single ? -105 : 0, 0);
			s.spriteThemePanel[k] = add<UIPanel>(box.transform, themes[k] + "Picture");
			label(s.spriteThemePanel[k].transform, themes[k] + "Title", themes[k]);
			// Only the three real themes get a picture sprite, so spriteThemes has 3 entries
			// against 4 panels.
			if (k < 3) s.spriteThemes[k] = add<UISprite>(s.spriteThemePanel[k].transform, themes[k] + "Sprite");
			s.layoutThemePanel[k] = add<UIPanel>(box.transform, themes[k] + "Layouts");
			// Random always has one layout button; the others have 1 in singleplayer and 3 in
			// multiplayer.
			int n = k < 3 ? layouts : 1;
			names[k] = new UILabel[n];
			shadows[k] = new UILabel[n];
			for (int j = 0; j < n; j++) {
				Transform button = add<UISprite>(s.layoutThemePanel[k].transform, themes[k] + "Layout" + (j + 1)).transform;
				// Text is Random for the fourth theme, Survival in singleplayer, otherwise Layout
				// 1 to Layout 3.
				names[k][j] = label(button, themes[k] + "Layout" + (j + 1) + "Label", k == 3 ? "Random" : single ? "Survival" : "Layout " + (j + 1));
				shadows[k][j] = label(button, themes[k] + "Layout" + (j + 1) + "Shadow", "");
			}
		}
		// The jagged arrays follow themes: 0 Forest, 1 Ice, 2 Cavern, 3 Random.
		s.labelFlorest = names[0]; s.labelShadowFlorest = shadows[0];
		s.labelIce = names[1]; s.labelShadowIce = shadows[1];
		s.labelCavern = names[2]; s.labelShadowCavern = shadows[2];
		s.labelRandom = names[3]; s.labelShadowRandom = shadows[3];
		return Art.fill(s);
	}

	/// A dialog: inactive root panel with its background sprite and the panel that holds the title and buttons.
	static GameObject dialog (Transform ui, string name, string title, out UISprite background, out GameObject panel) {
		UIPanel root = add<UIPanel>(ui, name + "Dialog");
		root.gameObject.SetActive(false);
		background = add<UISprite>(root.transform, name + "Background");
		background.alpha = 0.1f;
		panel = child(root.transform, name + "Panel", true);
		label(panel.transform, name + "Title", title);
		// Callers show or hide the returned root; the background and inner panel come back through
		// the out parameters.
		return root.gameObject;
	}

	/// NGUI buttons (text, handler pairs) whose clicks call MenuManager's handlers; arrow keys move between
	/// neighbours (left/right, or up/down when vertical).
	static GameObject[] buttons (GameObject panel, GameObject target, bool vertical, params string[] pairs) {
		// Integer division drops an odd trailing string; for example, 5 strings make 2 buttons.
		GameObject[] list = new GameObject[pairs.Length / 2];
		for (int i = 0; i < list.Length; i++) {
			// Object names come from the handler, for example quitButton holding quitLabel.
			UISprite button = add<UISprite>(panel.transform, pairs[2 * i + 1] + "Button");
			label(button.transform, pairs[2 * i + 1] + "Label", pairs[2 * i]);
			UIButtonMessage message = button.gameObject.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = pairs[2 * i + 1];
			button.gameObject.AddComponent<UIButtonKeys>();
			list[i] = button.gameObject;
		}
		// A second pass, once every button exists, links each to its neighbours. The ends get
		// null, so navigation stops rather than wrapping: of three vertical buttons, the first has
		// no up and the last no down.
		for (int i = 0; i < list.Length; i++) {
			UIButtonKeys keys = list[i].GetComponent<UIButtonKeys>();
			GameObject previous = i > 0 ? list[i - 1] : null, next = i < list.Length - 1 ? list[i + 1] : null;
			if (vertical) { keys.selectOnUp = previous; keys.selectOnDown = next; }
			else { keys.selectOnLeft = previous; keys.selectOnRight = next; }
		}
		return list;
	}

	static UILabel[] labels (Transform parent, string name, params string[] texts) {
		UILabel[] list = new UILabel[texts.Length];
		// Suffixes count from 0: ArenaTime0, ArenaTime1, ArenaTime2.
		for (int i = 0; i < texts.Length; i++) list[i] = label(parent, name + i, texts[i]);
		return list;
	}

	static UISprite[] sprites (Transform parent, string name, int count) {
		UISprite[] list = new UISprite[count];
		for (int i = 0; i < count; i++) list[i] = add<UISprite>(parent, name + i);
		return list;
	}

	static UILabel label (Transform parent, string name, string text) {
		UILabel l = add<UILabel>(parent, name);
		l.text = text;
		return l;
	}

	static T add<T> (Transform parent, string name) where T : Component {
		// The child is created active; callers that want a hidden screen deactivate it afterwards.
		return child(parent, name, true).AddComponent<T>();
	}

	static GameObject child (Transform parent, string name, bool active) {
		GameObject go = Art.child(parent, name);
		// SetActive only sets this object's own flag, so an active child under an inactive parent
		// stays hidden until that parent is shown.
		go.SetActive(active);
		return go;
	}
}
