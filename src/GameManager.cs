/*
 * Runs a level: adds the players that the menu chose and hands each HUD its player, holds the level
 * paused while the tutorial shows, ends the match by mode (Arena: after UIManager.arenaGameTime
 * seconds; Last Man Standing: at UIManager.lastManCrowns victories, restarting the round after each
 * victory; Survival: when the player dies) and, once it is over, takes everyone back to the menu on
 * accept. HUDs and crowns are indexed by player slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	public PlayerHUD[] huds;
	public PlayerCrowns[] crowns;
	public PlayersScore playersScore;
	public PlayersDraw playersDraw;

	[HideInInspector]
	public float timeLeft;

	private bool isOver;
	private bool isRoundOver;
	private bool isLeaving;
	private float waitTimer;

	void Start () {
		Skull.clearSkulls();
		if (UIManager.mode == GameMode.Singleplayer) {
			huds[0].player = PlayerCollection.Instance.addPlayer(UIManager.playerOneType, InputIndex.One);
		} else {
			PorcupineType[] types = { UIManager.playerOneType, UIManager.playerTwoType, UIManager.playerThreeType, UIManager.playerFourType };
			for (int i = 0; i < types.Length; i++) {
				if (types[i] == PorcupineType.RandomBot) {
					int colour;
					do {
						colour = Random.Range(0, 6);
					} while (hasColour(types, colour));
					types[i] = (PorcupineType)(10 + colour);
				}
				huds[i].player = PlayerCollection.Instance.addPlayer(types[i], (InputIndex)i);
			}
		}
		timeLeft = UIManager.arenaGameTime;
		if (TutorialUI.runTutorial) {
			pause();
		}
	}

	bool hasColour (PorcupineType[] types, int colour) {
		for (int i = 0; i < types.Length; i++) {
			if ((int)types[i] == colour || (int)types[i] == 10 + colour) {
				return true;
			}
		}
		return false;
	}

	void Update () {
		List<Player> players = PlayerCollection.Instance.players;
		if (waitTimer > 0) {
			waitTimer -= RealTime.deltaTime;
			if (waitTimer <= 0 && isRoundOver) {
				restartRound();
			}
		} else if (isLeaving) {
			if (FadeManager.Instance.isFadeOut) {
				isLeaving = false;
				PlayerCollection.Instance.clearPlayers();
				Application.LoadLevel("Menu");
			}
		} else if (isOver) {
			for (int i = 0; i < players.Count; i++) {
				if (players[i].input.isAcceptDown()) {
					UIManager.changeLevel = true;
					UIManager.openFeedback = true;
					FadeManager.Instance.fadeOut();
					isLeaving = true;
					break;
				}
			}
		} else if (UIManager.mode == GameMode.Singleplayer) {
			if (players[0].isDead) {
				isOver = true;
				waitTimer = 1.5f;
			}
		} else if (UIManager.mode == GameMode.Arena) {
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0) {
				timeLeft = 0;
				endMatch(false);
			}
		} else if (UIManager.mode == GameMode.Deathmatch) {
			Player winner = null;
			int alive = 0;
			for (int i = 0; i < players.Count; i++) {
				if (!players[i].isDead) {
					alive++;
					winner = players[i];
				}
			}
			if (alive <= 1) {
				if (winner != null) {
					winner.victories++;
					crowns[(int)winner.input.index].popCrown(winner.victories - 1, 0.3f);
				}
				if (winner != null && winner.victories >= UIManager.lastManCrowns) {
					endMatch(true);
				} else {
					pause();
					isRoundOver = true;
					waitTimer = 2f;
				}
			}
		}
	}

	// The players sorted by skulls (Arena) or victories go to the podium, or to the draw screen when the top is tied
	void endMatch (bool byVictories) {
		pause();
		Player[] sorted = PlayerCollection.Instance.players.ToArray();
		System.Array.Sort(sorted, (a, b) => byVictories ? b.victories - a.victories : b.skulls - a.skulls);
		if (!byVictories && sorted.Length > 1 && sorted[0].skulls == sorted[1].skulls) {
			playersDraw.gameObject.SetActive(true);
			playersDraw.setPlayers(sorted, 0.5f);
		} else {
			playersScore.gameObject.SetActive(true);
			playersScore.setPlayers(sorted, 0.5f);
		}
		isOver = true;
		waitTimer = 2f;
	}

	void restartRound () {
		isRoundOver = false;
		Skull.clearSkulls();
		if (RockGenerator.Instance != null) {
			RockGenerator.Instance.reset();
		}
		if (StoneGenerator.Instance != null) {
			StoneGenerator.Instance.recreateStones();
		}
		IceBlock[] iceBlocks = FindObjectsOfType<IceBlock>();
		for (int i = 0; i < iceBlocks.Length; i++) {
			iceBlocks[i].resetIceBlock();
		}
		SpotlightManager.Instance.reset();
		for (int i = 0; i < PlayerCollection.Instance.players.Count; i++) {
			PlayerCollection.Instance.players[i].restartPlayer();
		}
		Time.timeScale = 1;
		SoundManager.Instance.resume();
	}

	void pause () {
		Time.timeScale = 0;
		SoundManager.Instance.pause();
	}
}
