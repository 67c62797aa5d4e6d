/*
 * Gives Host one builder per scene name: the menu, then for each theme a Singleplayer level and
 * three layouts each of Arena and LastMan, named like ForestArena01 or CavernLastMan03.
 */
using UnityEngine;

/// The scene table: the menu and the 21 level scenes that MenuManager.startGame can load.
public static class Scenes {
	public static readonly string[] themes = { "Forest", "Ice", "Cavern" };

	public static void registerAll () {
		Host.registerScene("Menu", MenuScene.build);
		for (int t = 0; t < 3; t++) {
			// The copies give each lambda its own theme and layout, since the for variables are
			// shared and would read 3 by the time a scene is built.
			int theme = t;
			Host.registerScene(themes[t] + "Singleplayer", () => LevelScene.build((GameTheme)theme, GameMode.Singleplayer, 0));
			for (int layout = 0; layout < 3; layout++) {
				int l = layout;
				Host.registerScene(themes[t] + "Arena" + (l + 1).ToString("00"), () => LevelScene.build((GameTheme)theme, GameMode.Arena, l));
				Host.registerScene(themes[t] + "LastMan" + (l + 1).ToString("00"), () => LevelScene.build((GameTheme)theme, GameMode.Deathmatch, l));
			}
		}
	}
}
