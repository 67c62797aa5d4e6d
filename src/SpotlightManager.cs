/*
 * Runs the celebration light show: play lights every spotlight of the current theme on a player
 * and starts a timed chain of flashes. reset turns the current theme's spotlights and all flashes
 * back off. isPlaying reports whether any spotlight of any theme is still active, whatever theme
 * is current.
 */
using UnityEngine;

public class SpotlightManager : MonoBehaviour {

	public Spotlight[] spotlightForest;
	public Spotlight[] spotlightCavern;
	public Spotlight[] spotlightIce;

	public Flash[] flashList;

	private float flashTimer;
	private int flashIndex;

	private float flashDelay = 0.7f;

	public static SpotlightManager Instance{
		get{return _instance;}
	}
	private static SpotlightManager _instance = null;
	

	// Use this for initialization
	void Awake () {
		_instance = this;
	}

	void OnDestroy(){
		_instance = null;
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// Plays flashList in order, the first after flashDelay (0.7 s) and each later one 0.2 to
		// 0.7 s after the previous. It stops once the index passes the last entry.
		if (flashTimer > 0 && flashIndex < flashList.Length) {
			flashTimer -= Time.deltaTime;
			if(flashTimer <= 0){
				flashList[flashIndex].play();
				flashIndex++;
				flashTimer = UnityEngine.Random.Range(0.2f, 0.7f);
			}
		}
	}

	[HideInInspector]
	public bool isPlaying{
		// True as soon as one spotlight object in any of the three arrays is active in the
		// hierarchy. All empty gives false.
		get{
			bool result = false;
			for (int i = 0; i < spotlightForest.Length; i++) {
				if(result || spotlightForest[i].gameObject.activeInHierarchy){
					result = true;
					break;
				}
			}
			for (int i = 0; i < spotlightCavern.Length; i++) {
				if(result || spotlightCavern[i].gameObject.activeInHierarchy){
					result = true;
					break;
				}
			}
			for (int i = 0; i < spotlightIce.Length; i++) {
				if(result || spotlightIce[i].gameObject.activeInHierarchy){
					result = true;
					break;
				}
			}

			return result;
		}
	}

	/// <summary>
	/// Each spotlight of the current theme gets the player and 3f. Resetting the index and timer
	/// restarts the flash chain from the first flash.
	/// </summary>
	public void play(Player player){
		SoundManager.Instance.playCombo03();
		switch (UIManager.theme) {
		case GameTheme.Forest:
			for (int i = 0; i < spotlightForest.Length; i++) {
				spotlightForest[i].play(player, 3f);
			}
			break;
		case GameTheme.Cavern:
			for (int i = 0; i < spotlightCavern.Length; i++) {
				spotlightCavern[i].play(player, 3f);
			}
			break;
		case GameTheme.Ice:
			for (int i = 0; i < spotlightIce.Length; i++) {
				spotlightIce[i].play(player, 3f);
			}
			break;
		}
		flashIndex = 0;
		flashTimer = flashDelay;
	}

	public void reset(){
		switch (UIManager.theme) {
		case GameTheme.Forest:
			for (int i = 0; i < spotlightForest.Length; i++) {
				spotlightForest[i].reset();
			}
			break;
		case GameTheme.Cavern:
			for (int i = 0; i < spotlightCavern.Length; i++) {
				spotlightCavern[i].reset();
			}
			break;
		case GameTheme.Ice:
			for (int i = 0; i < spotlightIce.Length; i++) {
				spotlightIce[i].reset();
			}
			break;
		}
		for (int i = 0; i < flashList.Length; i++) {
			flashList[i].reset();
		}
	}
}
