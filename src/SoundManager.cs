/*
 * Central player of every game sound, reached through the static Instance set in Awake. Most play
 * methods start one inspector-assigned AudioSource, and array fields get a random pick through
 * playRandomSoundArray. Awake marks menu, countdown and game-over sounds to ignore
 * AudioListener.pause, so pause and resume can silence gameplay audio globally while those keep
 * playing. updatePause records which of those sources were playing, toggles the listener pause,
 * and then plays them again. Delayed sounds go through a coroutine timed in real time.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

	public static SoundManager Instance{
		get{return _instance;}
	}
	private static SoundManager _instance = null;

	// Sounds
	public AudioSource menuSelect;
	public AudioSource menuButtonA;
	public AudioSource menuButtonStart;
	public AudioSource menuButtonReady;
	public AudioSource menuBack;
	public AudioSource menuWrong;
	public AudioSource menuPause;
	public AudioSource menuResume;
	public AudioSource menuScreenTranstion;
	public AudioSource menuSoundTrack;

	public AudioSource tutorialWoosh;
	public AudioSource panelHit;

	/// <summary>
	/// Blue has several selection clips chosen at random; the other colours have one each.
	/// </summary>
	public AudioSource[] bluePlayerSelection;
	public AudioSource greenPlayerSelection;
	public AudioSource redPlayerSelection;
	public AudioSource yellowPlayerSelection;
	public AudioSource oragenPlayerSelection;
	public AudioSource pinkPlayerSelection;

	public AudioSource[] spikeBounce;
	public AudioSource spikeHitWall;
	public AudioSource spikePickUp;
	public AudioSource spikeShot;
	public AudioSource[] spikeWood;

	public AudioSource[] smallWolvGrowl;
	public AudioSource[] smallWolvDeath;
	public AudioSource[] bigWolvGrowl;
	public AudioSource[] bigWolvDeath;
	public AudioSource[] boomWolvGrowl;
	public AudioSource boomWolvExplosion;
	public AudioSource fastWolvSpawn;
	public AudioSource fastWolvRunning;
	public AudioSource fastWolvDeath;

	public AudioSource playerGameOver;
	public AudioSource playerGameOverWolv;
	public AudioSource playerPickupPoint;
	public AudioSource playerStep;
	public AudioSource playerDeath;
	public AudioSource playerDeathSingleplayer;
	public AudioSource playerCloseCall;
	public AudioSource[] playerSelfShot;
	public AudioSource[] playerKillerCombo;
	public AudioSource playerRespawn;
	public AudioSource playerStunned;
	public AudioSource[] playerHelmetBreak;
	public AudioSource[] bloodSplashBody;

	public AudioSource stoneHit;

	public AudioSource countdown;
	public AudioSource gameOver;
	public AudioSource gameOverHorns;
	public AudioSource crownHit;
	public AudioSource gameSoundTrack;

	public AudioSource[] crowdCloseCall;
	public AudioSource crowdCombo;
	public AudioSource crowdFastWolvDeath;
	public AudioSource crowdSelfKill;
	public AudioSource confeteFalling;
	public AudioSource combo03;
	public AudioSource combo03Flash;

	public AudioSource[] iceStatueHit;
	public AudioSource icePlayerSliding;

	public AudioSource[] cavernRockHit;
	public AudioSource cavernRockHitPlayer;
	public AudioSource cavernEarthquake;

	/// <summary>
	/// Per-source flags used only inside updatePause. Each is set and cleared within the same call.
	/// </summary>
	private bool gameSoundTrackPlaying;
	private bool menuPausePlaying;
	private bool tutorialWooshPlaying;
	private bool panelHitPlaying;
	private bool countdownPlaying;
	private bool gameOverPlaying;
	private bool crownHitPlaying;
	private bool playerGameOverPlaying;
	private bool playerGameOverWolvPlaying;
	private bool playerDeathPlaying;
	private bool playerDeathSingleplayerPlaying;
	private bool menuButtonStartPlaying;
	private bool menuButtonAPlaying;
	private bool menuBackPlaying;
	private bool menuResumePlaying;

	private bool isPaused;

	/// <summary>
	/// Every AudioSource under this object, collected once in Awake. Sources added later are not
	/// included, so stopAllSounds cannot reach them.
	/// </summary>
	private AudioSource[] allAudioSources;

	void Awake () {
		_instance = this;
		allAudioSources = gameObject.GetComponentsInChildren<AudioSource> ();

		// The soundtracks also ignore listener volume, so global volume changes do not affect
		// them.
		gameSoundTrack.ignoreListenerPause = true;
		gameSoundTrack.ignoreListenerVolume = true;

		menuSoundTrack.ignoreListenerPause = true;
		menuSoundTrack.ignoreListenerVolume = true;

		// These sources keep playing while AudioListener.pause is true, which lets menus and
		// results screens sound during a pause.
		menuSelect.ignoreListenerPause = true;
		menuButtonA.ignoreListenerPause = true;
		menuButtonStart.ignoreListenerPause = true;
		menuButtonReady.ignoreListenerPause = true;
		menuBack.ignoreListenerPause = true;
		menuWrong.ignoreListenerPause = true;
		menuPause.ignoreListenerPause = true;
		menuResume.ignoreListenerPause = true;
		menuScreenTranstion.ignoreListenerPause = true;
		tutorialWoosh.ignoreListenerPause = true;
		panelHit.ignoreListenerPause = true;
		countdown.ignoreListenerPause = true;
		gameOver.ignoreListenerPause = true;
		gameOverHorns.ignoreListenerPause = true;
		crownHit.ignoreListenerPause = true;
		playerGameOver.ignoreListenerPause = true;
		playerGameOverWolv.ignoreListenerPause = true;
		playerDeath.ignoreListenerPause = true;
		playerDeathSingleplayer.ignoreListenerPause = true;
	}

	// Use this for initialization
	void Start () {
		
	}
	void OnDestroy(){
		_instance = null;
	}

	private void playRandomSoundArray(AudioSource[] sources){
		if (sources.Length > 0) {
			// Splits 0..99 into equal slots, one per source. With 3 sources, range is 33 and
			// control is 3. The value comes from 0..98: 0–32 picks the first source, 33–65 the
			// second, 66–98 the third. An empty array plays nothing.
			int range = 100/sources.Length;
			int control = 100/range;
			int value = Random.Range (0, range * control);
			for(int i = 0; i < control; i++){
				if(value < range + (i * range)){
					sources[i].Play();
					break;
				}
			}
		}
	}

	public void stopAllSounds(){
		for (int i = 0; i < allAudioSources.Length; i++) {
			// Six UI and result sounds are left running so a click or result that triggered the
			// stop is not cut off.
			if (allAudioSources [i] != gameOver && allAudioSources [i] != crownHit && allAudioSources[i] != menuButtonStart && allAudioSources[i] != menuButtonA && allAudioSources[i] != menuResume && allAudioSources[i] != menuBack) {
				allAudioSources [i].Stop ();
			}
		}
	}

	public void playMenuSelect(){
		if (menuSelect != null) {
			menuSelect.Play ();
		}
	}
	public void playMenuButtonA(){
		if (menuButtonA != null) {
			menuButtonA.Play ();
		}
	}
	public void playMenuButtonStart(){
		if (menuButtonStart != null) {
			// Stopping first makes a repeated press restart the clip from the start.
			menuButtonStart.Stop ();
			menuButtonStart.Play ();
		}
	}
	public void playMenuButtonReady(){
		if (menuButtonReady != null) {
			menuButtonReady.Play ();
		}
	}
	public void playMenuButtonBack(){
		if (menuBack != null) {
			menuBack.Play ();
		}
	}
	public void playMenuWrong(){
		if (menuWrong != null) {
			menuWrong.Play ();
		}
	}
	public void playMenuPause(){
		if (menuPause != null) {
			menuPause.Play ();
		}
	}
	public void playMenuResume(){
		if (menuResume != null) {
			menuResume.Play ();
		}
	}
	public void playMenuTransition(){
		if (menuScreenTranstion != null) {
			menuScreenTranstion.Play ();
		}
	}
	/// <summary>
	/// The design version plays no soundtrack at all.
	/// </summary>
	public void playMenuSountTrack(){
		if (!UIManager.isDesignVersion) {
			menuSoundTrack.Play ();
		}
	}

	public void playTutorialWoosh(){
		if (tutorialWoosh != null) {
			tutorialWoosh.Play ();
		}
	}
	/// <summary>
	/// Same clip as playTutorialWoosh, but started after a delay in seconds.
	/// </summary>
	public void playWoosh(float delay){
		if (tutorialWoosh != null) {
			StartCoroutine(playDelayed(tutorialWoosh, delay));
		}
	}

	public void playPanelHit(float delay){
		if (panelHit != null) {
			StartCoroutine(playDelayed(panelHit, delay));
		}
	}

	public void playPorcunipineSelected(PorcupineType type){
		if (type == PorcupineType.Blue) {
			playRandomSoundArray(bluePlayerSelection);
		} else if (type == PorcupineType.Green) {
			greenPlayerSelection.Play();
		} else if (type == PorcupineType.Red) {
			redPlayerSelection.Play ();
		} else if (type == PorcupineType.Yellow) {
			yellowPlayerSelection.Play ();
		} else if (type == PorcupineType.Orange) {
			oragenPlayerSelection.Play ();
		} else if (type == PorcupineType.Pink) {
			pinkPlayerSelection.Play ();
		}
	}

	public void playSpikeBounce(){
		playRandomSoundArray (spikeBounce);
	}
	public void playSpikeHitWall(){
		spikeHitWall.Play();
	}
	public void playSpikeShot(){
		spikeShot.Play();
	}
	public void playSpikePickup(){
		spikePickUp.Play ();
	}

	public void playSpikeWood(){
		playRandomSoundArray (spikeWood);
	}

	public void playSmallWolvGrowl(){
		playRandomSoundArray (smallWolvGrowl);
	}
	public void playSmallWolvDeath(){
		playRandomSoundArray (smallWolvDeath);
	}

	public void playFastWolvDeath(){
		if (fastWolvDeath != null) {
			fastWolvDeath.Play ();
		}
	}
	public void playFastWolvSpawn(){
		if (fastWolvSpawn != null) {
			fastWolvSpawn.Play ();
		}
	}
	public void playFastWolvRunning(){
		// Only starts when not already playing, so calling this every frame keeps one running
		// loop. The stop method mirrors this, and the ice sliding and stunned pairs below work the
		// same way.
		if (fastWolvRunning != null && !fastWolvRunning.isPlaying) {
			fastWolvRunning.Play ();
		}
	}
	public void stopFastWolvRunning(){
		if (fastWolvRunning != null && fastWolvRunning.isPlaying) {
			fastWolvRunning.Stop ();
		}
	}

	public void playBigWolvGrowl(){
		playRandomSoundArray (bigWolvGrowl);
	}
	public void playBigWolvDeath(){
		playRandomSoundArray (bigWolvDeath);
	}

	public void playStoneHit(){
		if (stoneHit != null) {
			stoneHit.Play ();
		}
	}

	public void playCountdown(){
		if (countdown != null) {
			countdown.Play ();
		}
	}
	public void playGameOver(){
		if (gameOver != null) {
			gameOver.Play();
		}
	}
	public void playGameOverHorns(float delay){
		if (gameOverHorns != null) {
			StartCoroutine(playDelayed(gameOverHorns, delay));
		}
	}
	public void playCrownHit(){
		if (crownHit != null) {
			crownHit.Play();
		}
	}
	public void playGameSoundTrack(){
		if (!UIManager.isDesignVersion) {
			// Volume is set to 0.5 on every start.
			gameSoundTrack.volume = 0.5f;
			gameSoundTrack.Play ();
		}
	}
	public void stopGameSoundTrack(){
		if (!UIManager.isDesignVersion) {
			gameSoundTrack.Stop ();
		}
	}

	public void playCrowdCloseCall(){
		playRandomSoundArray (crowdCloseCall);
	}

	public void playCrowdFastWolvDeath(){
		if (crowdFastWolvDeath != null) {
			crowdFastWolvDeath.Play ();
		}
	}
	public void playCrowdCombo(){
		if (crowdCombo != null) {
			crowdCombo.Play ();
		}
	}
	public void playCrowdSelfKill(){
		if (crowdSelfKill != null) {
			crowdSelfKill.Play ();
		}
	}
	public void playConfeteFalling(){
		if (confeteFalling != null) {
			confeteFalling.Play ();
		}
	}
	public void playCombo03(){
		if (combo03 != null) {
			combo03.Play ();
		}
	}
	public void playCombo03Flash(){
		if (combo03Flash != null) {
			combo03Flash.Play ();
		}
	}
	public void playBloodSplahBody(){
		playRandomSoundArray (bloodSplashBody);
	}

	public void playIceStatueHit(){
		playRandomSoundArray (iceStatueHit);
	}
	public void playIceSliding(){
		if (icePlayerSliding != null && !icePlayerSliding.isPlaying) {
			icePlayerSliding.Play ();
		}
	}
	public void stopIceSliding(){
		if (icePlayerSliding != null && icePlayerSliding.isPlaying) {
			icePlayerSliding.Stop ();
		}
	}
	public void playCavernRockHit(){
		playRandomSoundArray (cavernRockHit);
	}
	public void playCavernEarthquake(){
		if (cavernEarthquake != null) {
			cavernEarthquake.Play ();
		}
	}
	public void playCavernRockHitPlayer(){
		if (cavernRockHitPlayer != null) {
			cavernRockHitPlayer.Play ();
		}
	}

	public void playPlayerGameOver(){
		playerGameOver.Play ();
	}
	public void playPlayerGameOverWolv(){
		if (!playerGameOverWolv.isPlaying) {
			playerGameOverWolv.Play ();
		}
	}
	public void playPlayerPickupPoint(){
		playerPickupPoint.Play ();
	}
	public void playPlayerStep(){
		playerStep.Play ();
	}
	public void playPlayerDeath(){
		playerDeath.Play ();
	}
	public void playPlayerDeathSingleplayer(){
		playerDeathSingleplayer.Play ();
	}
	public void playSoundCloseCall(){
		if (playerCloseCall != null) {
			playerCloseCall.Play();
		}
	}

	public void playPlayerSelfKill(){
		playRandomSoundArray (playerSelfShot);
	}
	/// <summary>
	/// A combo of 1, 2 or 3 plays the clip at index 0, 1 or 2. Any other quantity plays nothing.
	/// </summary>
	public void playPlayerKillerAscending(int quantity){
		if (quantity == 1) {
			playerKillerCombo [0].Play ();
		} else if (quantity == 2) {
			playerKillerCombo [1].Play ();
		} else if (quantity == 3) {
			playerKillerCombo [2].Play ();
		}
	}
	public void playPlayerRespawn(){
		if (playerRespawn != null) {
			playerRespawn.Play ();
		}
	}
	public void playPlayerStunned(){
		if (playerStunned != null && !playerStunned.isPlaying) {
			playerStunned.Play();
		}
	}
	public void stopPlayerStunned(){
		if (playerStunned != null && playerStunned.isPlaying) {
			playerStunned.Stop();
		}
	}
	public void playHelmetBreak(){
		playRandomSoundArray (playerHelmetBreak);
	}

	/// <summary>
	/// Sets the wanted state before updatePause applies it; resume does the same with false.
	/// </summary>
	public void pause(){
		isPaused = true;
		updatePause ();
	}
	public void resume(){
		isPaused = false;
		updatePause ();
	}

	private void updatePause(){
		// Captures only on a real transition into pause. If the listener is already paused,
		// nothing is recorded.
		if (isPaused && !AudioListener.pause) {
			if (gameSoundTrack.isPlaying) {
				gameSoundTrackPlaying = true;
			}
			if (menuPause.isPlaying) {
				menuPausePlaying = true;
			}
			if (tutorialWoosh.isPlaying) {
				tutorialWooshPlaying = true;
			}
			if (panelHit.isPlaying) {
				panelHitPlaying = true;
			}
			if (countdown.isPlaying) {
				countdownPlaying = true;
			}
			if (gameOver.isPlaying) {
				gameOverPlaying = true;
			}
			if (crownHit.isPlaying) {
				crownHitPlaying = true;
			}
			if (playerGameOver.isPlaying) {
				playerGameOverPlaying = true;
			}
			if (playerGameOverWolv.isPlaying) {
				playerGameOverWolvPlaying = true;
			}
			if (playerDeath.isPlaying) {
				playerDeathPlaying = true;
			}
			if (playerDeathSingleplayer.isPlaying) {
				playerDeathSingleplayerPlaying = true;
			}
			if (menuButtonStart.isPlaying) {
				menuButtonStartPlaying = true;
			}
			if (menuButtonA.isPlaying) {
				menuButtonAPlaying = true;
			}
			if (menuBack.isPlaying) {
				menuBackPlaying = true;
			}
			if (menuResume.isPlaying) {
				menuResumePlaying = true;
			}
		}
		// This silences every source that does not ignore listener pause; the ones marked in Awake
		// are unaffected.
		AudioListener.pause = isPaused;

		// Recorded sources are played again right after the pause is applied, and each flag is
		// cleared. On resume no flag is set, so only the listener state changes.
		if (gameSoundTrackPlaying) {
			gameSoundTrackPlaying = false;
			gameSoundTrack.Play ();
		}
		if (menuPausePlaying) {
			menuPausePlaying = false;
			menuPause.Play();
		}
		if (tutorialWooshPlaying) {
			tutorialWooshPlaying = false;
			tutorialWoosh.Play ();
		}
		if (panelHitPlaying) {
			panelHitPlaying = false;
			panelHit.Play ();
		}
		if (countdownPlaying) {
			countdownPlaying = false;
			countdown.Play ();
		}
		if (gameOverPlaying) {
			gameOverPlaying = false;
			gameOver.Play ();
		}
		if (crownHitPlaying) {
			crownHitPlaying = false;
			crownHit.Play ();
		}
		if (playerGameOverPlaying) {
			playerGameOverPlaying = false;
			playerGameOver.Play ();
		}
		if (playerGameOverWolvPlaying) {
			playerGameOverWolvPlaying = false;
			playerGameOverWolv.Play ();
		}
		if (playerDeathPlaying) {
			playerDeathPlaying = false;
			playerDeath.Play ();
		}
		if (playerDeathSingleplayerPlaying) {
			playerDeathSingleplayerPlaying = false;
			playerDeathSingleplayer.Play ();
		}
		if (menuButtonStartPlaying) {
			menuButtonStartPlaying = false;
			menuButtonStart.Play ();
		}
		if (menuButtonAPlaying) {
			menuButtonAPlaying = false;
			menuButtonA.Play ();
		}
		if (menuBackPlaying) {
			menuBackPlaying = false;
			menuBack.Play ();
		}
		if (menuResumePlaying) {
			menuResumePlaying = false;
			menuResume.Play ();
		}
	}

	/// <summary>
	/// Counts the delay with realtimeSinceStartup and checks once per frame. The delay runs on even
	/// if Time.timeScale is zero, and the null check covers a source removed in the meantime.
	/// </summary>
	private IEnumerator playDelayed(AudioSource audio, float delay){
		float targetTime = Time.realtimeSinceStartup + delay;
		
		while(Time.realtimeSinceStartup < targetTime) {
			yield return new WaitForEndOfFrame();
		}
		if (audio != null) {
			audio.Play();
		}
	}
}
