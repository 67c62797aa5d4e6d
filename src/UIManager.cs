/*
 * Static game settings and the relay from controller input to menu navigation. Most settings are
 * plain static fields, while the feedback flag and the victory counters are kept in PlayerPrefs.
 * Both updateInput overloads turn a direction vector into OnKey arrow notifications, throttled by
 * inputTimer, and turn the accept button into touch notifications on the UI camera. updateTimer is
 * the only code that lowers inputTimer, so it must run each frame for repeated navigation to work.
 */
using UnityEngine;

public static class UIManager {
	public static bool analyticsEnabled = true;

	public static string AnalyticsTags = "windows-desura";

	public static float version = 0.9f;
	public static int buildVersion = 697;
	/// <summary>
	/// With version 0.9 and buildVersion 697 this gives "0.9.697".
	/// </summary>
	public static string GameVersion { get {
			return version.ToString () + "." + buildVersion.ToString ();
		} 
	}
	public static bool isDemo = true;
	public static bool isFeedbackEnabled = true;

	public static bool isDesignVersion;
	public static bool dontShowFeedback;
	public static bool openFeedback;
	public static bool isModifiersEnabled;
	public static bool changeLevel;

	public static bool ignoreFeedbackWindow {
		set {
			if (value)
				PlayerPrefs.SetInt ("ignoreFeedback", 1);
			else
				PlayerPrefs.SetInt ("ignoreFeedback", 0);
		}
		get {
			// Returns false when the key was never stored, so by default the window is not
			// ignored.
			bool temp = false;
			if (PlayerPrefs.HasKey ("ignoreFeedback")) {
				temp = PlayerPrefs.GetInt ("ignoreFeedback") == 1;
			}
			return temp;
		}
	}
	public static int singlePlayerBestVictories {
		set {
			PlayerPrefs.SetInt ("singlePlayerBestVictories",value);
		}
		get {
			// Returns 0 until a value has been stored.
			int ret = 0;
			if (PlayerPrefs.HasKey ("singlePlayerBestVictories")) {
				ret = PlayerPrefs.GetInt ("singlePlayerBestVictories");
			}
			return ret;
		}
	}
	public static int multiplayerVictories {
		set {
			PlayerPrefs.SetInt ("multiplayerVictories",value);
		}
		get {
			int ret = 0;
			if (PlayerPrefs.HasKey ("multiplayerVictories")) {
				ret = PlayerPrefs.GetInt ("multiplayerVictories");
			}
			return ret;
		}
	}

	public static GameStores currentStore = GameStores.Desura;

	public static GameTheme theme = GameTheme.None;
	public static float arenaGameTime = 180;
	public static int lastManCrowns = 3;
	public static bool lastManHelmets = true;
	public static int numberBots = 3;
	public static PorcupineType playerOneType = PorcupineType.None;
	public static PorcupineType playerTwoType = PorcupineType.None;
	public static PorcupineType playerThreeType = PorcupineType.None;
	public static PorcupineType playerFourType = PorcupineType.None;
	public static GameMode mode;
	/// <summary>
	/// Seconds left before another direction step may fire; zero or less means ready.
	/// </summary>
	static float inputTimer = 0;
	static float inputDelay = 0.15f;

	public static void updateTimer(){
		if (inputTimer > 0) {
			inputTimer -= RealTime.deltaTime;
		}
	}

	public static void updateInput(UICamera cameraGUI,CustomInputManager input){

		Vector3 temp = input.getDirection ();
		// Vertical input takes priority over horizontal, and only vertical plays the select sound.
		// For example, a direction of (1, 0, 1) sends only UpArrow.
		if (inputTimer <= 0f) {
			if (temp.z != 0) {
				inputTimer = inputDelay;
				SoundManager.Instance.playMenuSelect();
				UICamera.Notify ("OnKey", temp.z > 0?KeyCode.UpArrow:KeyCode.DownArrow);
			} else if (temp.x != 0) {
				inputTimer = inputDelay;
				UICamera.Notify ("OnKey", temp.x > 0?KeyCode.RightArrow:KeyCode.LeftArrow);
			}
		}
		// Forwards the accept press and release from this input to the camera.
		if (input.isAcceptDown () || input.isAcceptUp ()) {
			cameraGUI.NotifyTouch (input.isAcceptDown (),input.isAcceptUp ());
		}
	}
	/// <summary>
	/// Last polled accept state, which lets the second overload turn a held button into press and
	/// release edges.
	/// </summary>
	static bool isAcceptPressed;
	public static void updateInput(UICamera cameraGUI){
		
		
		Vector3 temp = CustomInputManager.getInputDirection ();
		if (inputTimer <= 0f) {
			if (temp.z != 0) {
				inputTimer = inputDelay;
				SoundManager.Instance.playMenuSelect();
				UICamera.Notify ("OnKey", temp.z > 0?KeyCode.UpArrow:KeyCode.DownArrow);
			} else if (temp.x != 0) {
				inputTimer = inputDelay;
				UICamera.Notify ("OnKey", temp.x > 0?KeyCode.RightArrow:KeyCode.LeftArrow);
			}
		}
		
		// Going from false to true sends (true, false), going from true to false sends (false,
		// true), and an unchanged state sends (false, false).
		if (isAcceptPressed != CustomInputManager.isInputAcceptDown()) {
			isAcceptPressed = CustomInputManager.isInputAcceptDown();
			cameraGUI.NotifyTouch (isAcceptPressed, !isAcceptPressed);
		}else{
			cameraGUI.NotifyTouch (false, false);
		}
	}
	
}
