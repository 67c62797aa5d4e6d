/*
 * Builds the text that the show command prints from whatever objects the current scene holds: the
 * scene name from Host, a dialog name, the visible labels, then, only while
 * PlayerCollection.Instance exists, a line per player and the level lines, each printed only when
 * its source object is found.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// What the screen would show: the scene, the active dialog, the texts of active labels and, in a level,
/// each player, the enemies alive, the time left and the end screen's players.
public static class Show {
	public static string screen () {
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene: " + Host.sceneName);
		string dialog = activeDialog();
		if (dialog != null) s.AppendLine("dialog: " + dialog);
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
			if (label.enabled && label.text != "" && label.finalAlpha > 0f && Mathf.Abs(label.transform.position.x) < 960f) s.AppendLine("label " + label.gameObject.name + ": " + label.text);
		if (PlayerCollection.Instance != null) {
			foreach (Player p in PlayerCollection.Instance.players) {
				Vector3 pos = p.transform.position;
				s.AppendLine(string.Format(CultureInfo.InvariantCulture, "player {0}{1}: at ({2:F1}, {3:F1}) {4}, kills {5}, skulls {6}, victories {7}",
					p.type, p.isBot ? " (bot)" : "", pos.x, pos.z, p.isDead ? "dead" : "alive", p.kills, p.skulls, p.victories));
			}
			int enemies = 0;
			// Enemies in DeadPush or Dead are not counted, and the count is printed only while an
			// EnemyManager exists.
			foreach (Enemy e in Object.FindObjectsOfType<Enemy>()) if (e.currentAction != Enemy.EnemyAction.DeadPush && e.currentAction != Enemy.EnemyAction.Dead) enemies++;
			if (EnemyManager.Instance != null) s.AppendLine("enemies alive: " + enemies);
			GameManager game = Object.FindObjectOfType<GameManager>();
			if (game != null && UIManager.mode == GameMode.Arena) s.AppendLine(string.Format(CultureInfo.InvariantCulture, "time left: {0:F0} s", game.timeLeft));
			PlayersScore results = Object.FindObjectOfType<PlayersScore>();
			// The winner's avatar comes first, then the sprites in the players array, in their
			// order.
			if (results != null) s.AppendLine("results: " + colours(results.firstPlace.avatar) + ", " + colours(results.players));
			PlayersDraw draw = Object.FindObjectOfType<PlayersDraw>();
			if (draw != null) s.AppendLine("draw: " + colours(draw.players));
		}
		return s.ToString();
	}

	/// The colours the end screen's sprites were set to (CharYellow, Winner_Orange, Loser_Red), in its order.
	static string colours (params UISprite[] sprites) {
		List<string> names = new List<string>();
		foreach (UISprite sprite in sprites)
			if (sprite.gameObject.activeSelf && !string.IsNullOrEmpty(sprite.spriteName)) names.Add(sprite.spriteName.Replace("Loser_", "").Replace("Winner_", "").Replace("Char", ""));
		return string.Join(", ", names);
	}

	/// <summary>
	/// The menu's dialogs are tried in the order quit, update, release, feedback, and the first
	/// active one wins; after that, any TutorialUI in the scene gives tutorial unless its own
	/// feedback panel is active.
	/// </summary>
	static string activeDialog () {
		MenuManager menu = MenuManager.Instance;
		if (menu != null) {
			if (menu.quitUI != null && menu.quitUI.activeInHierarchy) return "quit";
			if (menu.updateUI != null && menu.updateUI.activeInHierarchy) return "update";
			if (menu.releaseUI != null && menu.releaseUI.activeInHierarchy) return "release";
			if (menu.feedbackUI != null && menu.feedbackUI.activeInHierarchy) return "feedback";
		}
		TutorialUI tutorial = Object.FindObjectOfType<TutorialUI>();
		if (tutorial != null) {
			if (tutorial.feedbackUI != null && tutorial.feedbackUI.activeInHierarchy) return "feedback";
			return "tutorial";
		}
		return null;
	}
}
