/*
 * Drives the main menu scene: Awake creates the persistent audio, particle and fade managers when
 * they are missing and posts an update check, whose coroutine later fills the update fields that
 * Update reads. Each frame, Update animates the "checking" label, shows an update or release
 * panel, waits for the first controller input on the intro, and runs the quit and feedback popups.
 * Navigation methods switch selectors and slide one shared container between screens at x 0, -1920
 * and -3840. startGame builds a scene name and sets fadeLevel, and Update loads that scene once
 * FadeManager reports the fade-out done; UIManager static fields carry choices across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Guarantees the GetComponent call in Start finds a CustomInputManager on the same object.
/// </summary>
[RequireComponent (typeof(CustomInputManager))]
public class MenuManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy, so it is null before this component wakes and
	/// after it is destroyed.
	/// </summary>
	public static MenuManager Instance { 
		get { return _instance; } 
	}
	
	public static float screenTranstionInputDelay = 0.6f;
	public static float screenTranstionDisableScreen = 0.5f;
	
	private static MenuManager _instance;
	///////////////////
	///// Prefabs /////
	///////////////////
	public GameObject audioManagerPrefab;
	public GameObject particleManagerPrefab;
	public GameObject fadeManagerPrefab;
	/// <summary>
	/// Curve shared by every horizontal slide of the container between menu screens.
	/// </summary>
	public AnimationCurve screenAnimationCurve;
	/////////////////
	///// Intro /////
	/////////////////
	public UICamera cameraGUI;
	public AnimationCurve cameraTransition;
	public GameObject intro;
	public UILabel pressStart;
	public UILabel updateLabel;
	public UIPanel menu;
	public AnimationCurve popEasyIn;
	public AnimationCurve panelEasyIn;
	public AnimationCurve panelEasyOut;
	public AnimationCurve panelScaleEasyIn;
	public AnimationCurve panelScaleEasyOut;
	///////////////
	///// Quit ////
	///////////////
	public GameObject quitUI;
	public GameObject quitPanel;
	/// <summary>
	/// The first element receives the initial selection when the quit popup opens, so the array
	/// must not be empty at that point.
	/// </summary>
	public GameObject [] quitButtons;
	public UISprite quitBackground;
	//////////////////
	///// Update /////
	//////////////////
	public GameObject updateUI;
	public GameObject updatePanel;
	public GameObject [] updateButtons;
	public UISprite updateBackground;
	/////////////////
	//// Release ////
	/////////////////
	public GameObject releaseUI;
	public GameObject releasePanel;
	public GameObject releaseSprite;
	public GameObject [] releaseButtons;
	public UISprite releaseBackground;
	//////////////////
	///// Feedback ///
	//////////////////
	public GameObject feedbackUI;
	public GameObject feedback;
	public GameObject [] feedbackButtons;
	public UISprite feedbackBackground;
	///////////////////
	///// Main UI /////
	///////////////////
	public GameObject feedbackPanel;
	public GameObject earlyAccessPanel;
	public ParticleSystem [] torchParticles;
	public GameObject container;
	public GameModesSelector gameModesSelector;
	public SingleplayerSelector singlePlayerSelector;
	public MultiplayerSelector multiplayerSelector;
	public ThemesSelector themeSelectorSingleplayer;
	public ThemesSelector themeSelectorMultiplayer;
	///////////////////////
	///// Misc Objects/////
	///////////////////////
	CustomInputManager input;
	/// <summary>
	/// Set when a fade-out is started to swap intro and menu; Update consumes it once FadeManager
	/// reports the fade-out finished.
	/// </summary>
	bool fadeIntro = false;
	/// <summary>
	/// Set by startGame; Update consumes it after the fade-out and loads sceneLoadName.
	/// </summary>
	bool fadeLevel = false;
	float timerDeactivateSingleplayer = 0;
	float timerDeactivateMultiplayer = 0;
	/// <summary>
	/// True from checkUpdate until WaitForRequest finishes; while true, intro input, quit handling
	/// and fade completion are not processed.
	/// </summary>
	bool checkingForUpdates = false;
	/// <summary>
	/// The next four fields are filled from the server reply in WaitForRequest; an updateVersion
	/// below 1 picks the update panel, 1 or above picks the release panel.
	/// </summary>
	bool isUpdateAvailable = false;
	float updateVersion = 0;
	int updateBuild = 0;
	string updateAddress = string.Empty;
	/// <summary>
	/// Persisted queue of level numbers, each one digit followed by ';', such as "4;0;7;". Every
	/// read goes to PlayerPrefs and every write saves at once.
	/// </summary>
	string randomList { 
		get { return PlayerPrefs.GetString("randomList"); } 
		set 
		{ 
			PlayerPrefs.SetString("randomList", value);
			PlayerPrefs.Save();
		} 
	}
	
	/// <summary>
	/// Persisted level index computed as theme * 3 + layout by startGame.
	/// </summary>
	int lastLevel { 
		get { return PlayerPrefs.GetInt("lastLevel"); } 
		set 
		{ 
			PlayerPrefs.SetInt("lastLevel", value);
			PlayerPrefs.Save();
		} 
	}
	
	string sceneLoadName = string.Empty;
	bool isFeedbackOpen = false;
	
	/// <summary>
	/// Countdown for the dot animation of the update label, restarted at 0.5 seconds on each step.
	/// </summary>
	float updateTimer = 0f;
	/// <summary>
	/// Number of dots shown after the label; cycles 1, 2, 3, 0.
	/// </summary>
	int updateCount = 0;
	
	/// <summary>
	/// Set while the update check runs and while the feedback popup is open; cleared when the check
	/// ends or the popup closes.
	/// </summary>
	[HideInInspector]
	public bool lockInput = false;
	
	#region Unity methods
	
	
	void Awake() {
		_instance = this;
		// Asks the engine for up to 120 frames per second.
		Application.targetFrameRate = 120;
		
		// Each manager is created only when its Instance is null, and DontDestroyOnLoad keeps the
		// copy alive across scene loads, so returning to the menu does not stack duplicates.
		if (SoundManager.Instance == null) {
			GameObject go = Instantiate(audioManagerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			DontDestroyOnLoad(go);
		}
		
		if (ParticleManager.Instance == null) {
			GameObject go = Instantiate(particleManagerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			DontDestroyOnLoad(go);
		}
		
		if (FadeManager.Instance == null) {
			GameObject go = Instantiate(fadeManagerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			DontDestroyOnLoad(go);
		}

		// Started in Awake so the press-start label is hidden and the checking label shown before
		// the first frame.
		checkUpdate();
	}

	// Use this for initialization
	void Start () {
		
		// Restores normal time and unpaused audio, so the menu runs even if the previous scene
		// left time or audio paused.
		Time.timeScale = 1;
		SoundManager.Instance.resume();
		AudioListener.pause = false;
		SoundManager.Instance.stopAllSounds();
		SoundManager.Instance.playMenuSountTrack();
		Screen.showCursor = false;
		
		input = GetComponent<CustomInputManager>();
		
		// When an input device is already bound, such as when returning from a level, the intro is
		// skipped and mode selection opens; otherwise the intro shows and the menu stays hidden
		// until a press.
		if (input.isSet()) {
			gameModesSelector.activate();
		} else {
			intro.SetActive(true);
			menu.gameObject.SetActive(false);
		}

		// Torch effects run only while the menu is visible.
		for (int i = 0; i < torchParticles.Length; i++) {
			if (menu.gameObject.activeInHierarchy) {
				torchParticles[i].Play();
			} else {
				torchParticles[i].Stop();
			}
		}

		// Returning to pick another level: the theme screen for the stored mode opens and the
		// container snaps, with duration 0, straight to the third screen at -3840.
		if (UIManager.changeLevel) {
			gameModesSelector.selectedMode = UIManager.mode;

			
			if (UIManager.mode == GameMode.Singleplayer) {
			
				if (gameModesSelector.gameObject.activeInHierarchy) {
					gameModesSelector.deactivate();
				}
				
				if (singlePlayerSelector.gameObject.activeInHierarchy) {
					singlePlayerSelector.deactivate();
				}
				
				themeSelectorSingleplayer.activate();
				
				TweenPosition tp = TweenPosition.Begin(container, 0, new Vector3(-3840, 0, 0));
				tp.delay = 0;
				tp.animationCurve = screenAnimationCurve;
			} else {
				
				if (gameModesSelector.gameObject.activeInHierarchy) {
					gameModesSelector.deactivate();
				}
				
				if (multiplayerSelector.gameObject.activeInHierarchy) {
					multiplayerSelector.deactivate();
				}
				
				themeSelectorMultiplayer.activate();
				
				TweenPosition tp = TweenPosition.Begin(container, 0, new Vector3(-3840, 0, 0));
				tp.delay = 0;
				tp.animationCurve = screenAnimationCurve;
			}
		} else {
			// Otherwise the feedback tab slides in.
			openFeedbackPanel();
		}
		
		// The feedback popup opens only on a visible menu with all four UIManager flags allowing
		// it. Input stays locked until Update sees its background fade to 0, and every tween waits
		// 0.6 seconds before starting.
		if (menu.gameObject.activeInHierarchy && UIManager.openFeedback && !UIManager.ignoreFeedbackWindow && UIManager.isFeedbackEnabled && !UIManager.dontShowFeedback) {
			lockInput = true;
			feedbackUI.SetActive(true);
			feedbackBackground.alpha = 0.1f;
			
			SoundManager.Instance.playPanelHit(0f);
			TweenScale ts = TweenScale.Begin(feedback, 0.3f, new Vector3(1,1,1));
			ts.animationCurve = panelScaleEasyIn;
			ts.from = new Vector3(1.2f,1.2f,1f);
			ts.delay = 0.6f;
			
			TweenPosition tp = TweenPosition.Begin(feedback, 0.1f, new Vector3(0,0,0));
			tp.animationCurve = panelEasyIn;
			tp.from = new Vector3(0,0,0);
			tp.delay = 0.6f;
			
			TweenAlpha ta = TweenAlpha.Begin(feedbackBackground.gameObject, 0.3f, 0.6f);
			ta.from = 0.1f;
			ta.delay = 0.6f;
			
			// The first button gets the selection; OnSelect(true) goes to it and OnSelect(false)
			// to the rest, so only one is highlighted, and DontRequireReceiver keeps buttons
			// without a handler from raising an error.
			UICamera.selectedObject = feedbackButtons[0];
			
			for (int i = 0; i < feedbackButtons.Length; i++) {
				feedbackButtons[i].SendMessage("OnSelect", i == 0, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Called every frame so devices plugged in later are picked up.
		CustomInputManager.tryInitialize();

		// Every 0.5 seconds while the check runs on the intro, updateCount steps 1, 2, 3, 0, so
		// the label reads with one, two, three, then no dots.
		if (checkingForUpdates && updateTimer > 0f && intro.activeInHierarchy) {
			updateTimer -= Time.deltaTime;
			
			if (updateTimer <= 0f) {
				updateTimer = 0.5f;
				
				updateCount++;
				
				if (updateCount > 3) {
					updateCount = 0;
				}
				
				updateLabel.text = "Checking for updates";
				for (int i = 0; i < updateCount; i++) {
					updateLabel.text += ".";
				}
			}
		}
		
		// Runs after the check finds an update while the intro is visible. The first frame opens
		// the panel; later frames feed input through UIManager until the panel closes.
		if (isUpdateAvailable && intro.activeInHierarchy && !checkingForUpdates) {
			if (updateVersion < 1f) {
				if (!updateUI.activeInHierarchy) {
					updateUI.SetActive(true);
					
					SoundManager.Instance.playPanelHit(0f);
					TweenScale ts = TweenScale.Begin(updatePanel, 0.3f, new Vector3(1,1,1));
					ts.animationCurve = panelScaleEasyIn;
					ts.from = new Vector3(1.2f,1.2f,1f);
					
					TweenPosition tp = TweenPosition.Begin(updatePanel, 0.1f, new Vector3(0,0,0));
					tp.animationCurve = panelEasyIn;
					tp.from = new Vector3(0,0,0);
					
					TweenAlpha ta = TweenAlpha.Begin(updateBackground.gameObject, 0.3f, 0.6f);
					ta.from = 0.1f;
					
					UICamera.selectedObject = updateButtons[0];
					
					for (int i = 0; i < updateButtons.Length; i++) {
						updateButtons[i].SendMessage("OnSelect", i == 0, SendMessageOptions.DontRequireReceiver);
					}
				} else {
					UIManager.updateTimer();
					UIManager.updateInput(cameraGUI);
					
					// The closing tweens in updateClick and notNowClick drive the alpha to 0; only
					// then is the panel hidden and isUpdateAvailable cleared so it does not
					// reopen. Alpha goes back to 0.1, the opening tween's start value.
					if (updateBackground.finalAlpha == 0f) {
						isUpdateAvailable = false;
						updateBackground.alpha = 0.1f;
						updateUI.SetActive(false);
					}
				}
			}

			if (updateVersion >= 1f) {
				if (!releaseUI.activeInHierarchy) {
					releaseUI.SetActive(true);
					
					SoundManager.Instance.playPanelHit(0f);
					TweenScale ts = TweenScale.Begin(releasePanel, 0.3f, new Vector3(1,1,1));
					ts.animationCurve = panelScaleEasyIn;
					ts.from = new Vector3(1.2f,1.2f,1f);
					
					TweenPosition tp = TweenPosition.Begin(releasePanel, 0.1f, new Vector3(0,0,0));
					tp.animationCurve = panelEasyIn;
					tp.from = new Vector3(0,0,0);
					
					// The release background fades to full opacity instead of the 0.6 used by the
					// other popups, and its sprite pops in 0.3 seconds after the panel.
					TweenAlpha ta = TweenAlpha.Begin(releaseBackground.gameObject, 0.3f, 1f);
					ta.from = 0.1f;
					
					ts = TweenScale.Begin(releaseSprite, 0.6f, new Vector3(1,1,1));
					ts.animationCurve = popEasyIn;
					ts.from = Vector3.zero;
					ts.delay = 0.3f;
					
					UICamera.selectedObject = releaseButtons[0];
					
					for (int i = 0; i < releaseButtons.Length; i++) {
						releaseButtons[i].SendMessage("OnSelect", i == 0, SendMessageOptions.DontRequireReceiver);
					}
				} else {
					UIManager.updateTimer();
					UIManager.updateInput(cameraGUI);
					
					if (releaseBackground.finalAlpha == 0f) {
						isUpdateAvailable = false;
						releaseBackground.alpha = 0.1f;
						releaseUI.SetActive(false);
					}
				}
			}
		} else if (!checkingForUpdates) {
			// Intro handling only runs when no update panel is pending and the check is over.
			if (intro.activeInHierarchy) {
				if (!quitUI.activeInHierarchy) {
					// trySet is retried each frame until a device binds. On binding, the
					// press-start label shrinks once, a fade-out starts with fadeIntro set, the
					// mode resets to None and mode selection activates.
					if (!input.isSet()) {
						input.trySet();
						
						if (input.isSet()) {
							TweenScale ts = TweenScale.Begin(pressStart.gameObject, 0.3f, new Vector3(0.9f, 0.9f, 0.9f));
							ts.style = UITweener.Style.Once;
							
							if (FadeManager.Instance != null) {
								fadeIntro = true;
								FadeManager.Instance.fadeOut();
							}
							
							UIManager.mode = GameMode.None;
							
							gameModesSelector.activate();
							SoundManager.Instance.playMenuButtonStart();
						}
					}
					
					// The quit input opens the quit popup; while it is open, input goes through
					// UIManager and the popup is hidden once cancelQuit's alpha tween reaches 0.
					if (CustomInputManager.quit()) {
						quitUI.SetActive(true);
						
						SoundManager.Instance.playPanelHit(0f);
						TweenScale ts = TweenScale.Begin(quitPanel, 0.3f, new Vector3(1,1,1));
						ts.animationCurve = panelScaleEasyIn;
						ts.from = new Vector3(1.2f,1.2f,1f);
						
						TweenPosition tp = TweenPosition.Begin(quitPanel, 0.1f, new Vector3(0,0,0));
						tp.animationCurve = panelEasyIn;
						tp.from = new Vector3(0,0,0);
						
						TweenAlpha ta = TweenAlpha.Begin(quitBackground.gameObject, 0.3f, 0.6f);
						ta.from = 0.1f;
						
						UICamera.selectedObject = quitButtons[0];
						
						for (int i = 0; i < quitButtons.Length; i++) {
							quitButtons[i].SendMessage("OnSelect", i == 0, SendMessageOptions.DontRequireReceiver);
						}
					}
				} else {
					UIManager.updateTimer();
					UIManager.updateInput(cameraGUI);
					
					if (quitBackground.finalAlpha == 0f) {
						quitBackground.alpha = 0.1f;
						quitUI.SetActive(false);
					}
				}
			}
			
			// Fade completion is only handled outside update-panel handling. Intro and menu are
			// toggled rather than set, so the same step serves both pressing start and
			// activateIntro going back.
			if (FadeManager.Instance != null && FadeManager.Instance.isFadeOut) {
				if (fadeIntro) {
					fadeIntro = false;
					
					// Fades back in at once, so the swap happens while the screen is covered.
					FadeManager.Instance.fadeIn();
					intro.SetActive(!intro.activeInHierarchy);
					menu.gameObject.SetActive(!menu.gameObject.activeInHierarchy);
					
					for (int i = 0; i < torchParticles.Length; i++) {
						if (menu.gameObject.activeInHierarchy) {
							torchParticles[i].Play();
						} else {
							torchParticles[i].Stop();
						}
					}
				}
				
				if (fadeLevel) {
					fadeLevel = false;
					
					// The scene name was chosen by startGame before it started the fade-out.
					Application.LoadLevel(sceneLoadName);
				}
			}
		}
		
		// While the feedback popup is open, input goes through UIManager; one of the three
		// feedback buttons tweens the background alpha to 0, which hides the popup and unlocks
		// input.
		if (feedbackUI.activeInHierarchy) {
			UIManager.updateTimer();
			UIManager.updateInput(cameraGUI);
			
			if (feedbackBackground.finalAlpha == 0f) {
				lockInput = false;
				feedbackBackground.alpha = 0.1f;
				feedbackUI.SetActive(false);
			}
		} else if (Input.GetKeyDown(KeyCode.F1) && isFeedbackOpen) {
			sendFeedbackForm("F1 Menu - " + UIManager.mode.ToString());
			Application.OpenURL("https://docs.google.com/forms/d/FEEDBACK_FORM_ID/viewform");
		}
		
		// F12 opens a store page only in the demo on the multiplayer theme screen; stores not
		// listed in the switch do nothing.
		if (Input.GetKeyDown(KeyCode.F12) && UIManager.isDemo && themeSelectorMultiplayer.gameObject.activeInHierarchy) {
			switch (UIManager.currentStore) {
				case GameStores.Itchio:
					Application.OpenURL("http://studio.example/porcunipine");
					break;
				
				case GameStores.Desura:
					Application.OpenURL("http://www.desura.com/games/porcunipine");
					break;
			}
		}
	}
	
	void OnDestroy() {
		// Clears the singleton so Instance does not point at a destroyed object.
		_instance = null;
	}

	#endregion
	
	#region Button clicks
	
	public void quit() {
		Application.Quit();
	}
	
	/// <summary>
	/// Shrinks, lifts and fades the quit panel; the alpha reaching 0 lets Update hide it.
	/// </summary>
	public void cancelQuit() {
		SoundManager.Instance.playMenuResume();
		TweenScale ts = TweenScale.Begin(quitPanel, 0.1f, new Vector3(1.2f,1.2f,1f));
		ts.animationCurve = panelScaleEasyOut;
		ts.from = new Vector3(1,1,1);

		TweenPosition tp = TweenPosition.Begin(quitPanel, 0.1f, new Vector3(0,50,0));
		tp.animationCurve = panelEasyOut;
		tp.from = new Vector3(0,0,0);
		TweenAlpha ta = TweenAlpha.Begin(quitBackground.gameObject, 0.1f, 0f);
		ta.from = 0.6f;
	}
	
	/// <summary>
	/// The stored address is opened only when it is an absolute http or https address. Then
	/// whichever of the update or release panels is active is closed the same way the quit panel
	/// is.
	/// </summary>
	public void updateClick() {
		if (isWebAddress(updateAddress)) {
			Application.OpenURL(updateAddress);
		}

		SoundManager.Instance.playMenuResume();
		
		if (updateUI.activeInHierarchy) {
			TweenScale ts = TweenScale.Begin(updatePanel, 0.1f, new Vector3(1.2f,1.2f,1f));
			ts.animationCurve = panelScaleEasyOut;
			ts.from = new Vector3(1,1,1);
			
			TweenPosition tp = TweenPosition.Begin(updatePanel, 0.1f, new Vector3(0,50,0));
			tp.animationCurve = panelEasyOut;
			tp.from = new Vector3(0,0,0);
			
			TweenAlpha ta = TweenAlpha.Begin(updateBackground.gameObject, 0.1f, 0f);
			ta.from = 0.6f;
		} else if (releaseUI.activeInHierarchy) {
			TweenScale ts = TweenScale.Begin(releasePanel, 0.1f, new Vector3(1.2f,1.2f,1f));
			ts.animationCurve = panelScaleEasyOut;
			ts.from = new Vector3(1,1,1);
			
			TweenPosition tp = TweenPosition.Begin(releasePanel, 0.1f, new Vector3(0,50,0));
			tp.animationCurve = panelEasyOut;
			tp.from = new Vector3(0,0,0);
			
			TweenAlpha ta = TweenAlpha.Begin(releaseBackground.gameObject, 0.1f, 0f);
			// Starts at 1 to match the release background's opening target.
			ta.from = 1f;
		}
	}
	
	/// <summary>
	/// Closes the active update or release panel without opening any address.
	/// </summary>
	public void notNowClick() {
		SoundManager.Instance.playMenuResume();
		
		if (updateUI.activeInHierarchy) {
			TweenScale ts = TweenScale.Begin(updatePanel, 0.1f, new Vector3(1.2f,1.2f,1f));
			ts.animationCurve = panelScaleEasyOut;
			ts.from = new Vector3(1,1,1);
			
			TweenPosition tp = TweenPosition.Begin(updatePanel, 0.1f, new Vector3(0,50,0));
			tp.animationCurve = panelEasyOut;
			tp.from = new Vector3(0,0,0);
			
			TweenAlpha ta = TweenAlpha.Begin(updateBackground.gameObject, 0.1f, 0f);
			ta.from = 0.6f;
		} else if (releaseUI.activeInHierarchy) {
			TweenScale ts = TweenScale.Begin(releasePanel, 0.1f, new Vector3(1.2f,1.2f,1f));
			ts.animationCurve = panelScaleEasyOut;
			ts.from = new Vector3(1,1,1);
			
			TweenPosition tp = TweenPosition.Begin(releasePanel, 0.1f, new Vector3(0,50,0));
			tp.animationCurve = panelEasyOut;
			tp.from = new Vector3(0,0,0);
			
			TweenAlpha ta = TweenAlpha.Begin(releaseBackground.gameObject, 0.1f, 0f);
			ta.from = 1f;
		}
	}
	
	/// <summary>
	/// Resets input so the intro waits for a fresh press, and restores the press-start scale shrunk
	/// to 0.9 on the last press. fadeIntro makes Update swap back to the intro after the fade-out.
	/// </summary>
	public void activateIntro() {
		input.reset();
		pressStart.transform.localScale = new Vector3(1f, 1f, 1f);

		if (FadeManager.Instance != null) {
			fadeIntro = true;
			FadeManager.Instance.fadeOut();
		}
		
		SoundManager.Instance.playMenuButtonBack();
		
		openFeedbackPanel();
	}
	
	/// <summary>
	/// Both player selectors are deactivated unconditionally, and the container slides back to the
	/// first screen at 0.
	/// </summary>
	public void NavigateGameModes() {
		SoundManager.Instance.playMenuButtonBack();
		SoundManager.Instance.playMenuTransition();
		
		multiplayerSelector.deactivate();
		singlePlayerSelector.deactivate();
		gameModesSelector.activate();
		
		TweenPosition tp = TweenPosition.Begin(container, 0.5f, new Vector3(0, 0, 0));
		tp.delay = 0;
		tp.animationCurve = screenAnimationCurve;
		
		openFeedbackPanel();
	}
	
	/// <summary>
	/// Moves to the second screen at -1920 and hides the feedback tab, which also disables F1
	/// there.
	/// </summary>
	public void NavigateSinglePlayerSelection() {
		SoundManager.Instance.playMenuTransition();
		
		if (gameModesSelector.gameObject.activeInHierarchy) {
			gameModesSelector.deactivate();
		}
		
		if (themeSelectorSingleplayer.gameObject.activeInHierarchy) {
			themeSelectorSingleplayer.deactivate();
		}
		
		singlePlayerSelector.activate();
		
		TweenPosition tp = TweenPosition.Begin(container, 0.5f, new Vector3(-1920, 0, 0));
		tp.delay = 0;
		tp.animationCurve = screenAnimationCurve;
		
		closeFeedbackPanel();
	}
	
	public void NavigateMultiplayerSelection(bool reset) {
		SoundManager.Instance.playMenuTransition();
		
		// With reset, all four player slots are cleared before the selector activates.
		if (reset) {
			UIManager.playerOneType = PorcupineType.None;
			UIManager.playerTwoType = PorcupineType.None;
			UIManager.playerThreeType = PorcupineType.None;
			UIManager.playerFourType = PorcupineType.None;
		}
		
		if (gameModesSelector.gameObject.activeInHierarchy) {
			gameModesSelector.deactivate();
		}
		
		if (themeSelectorMultiplayer.gameObject.activeInHierarchy) {
			themeSelectorMultiplayer.deactivate();
		}
		
		multiplayerSelector.activate(reset);
		
		TweenPosition tp = TweenPosition.Begin(container, 0.5f, new Vector3(-1920, 0f, 0f));
		tp.delay = 0f;
		tp.animationCurve = screenAnimationCurve;
		
		closeFeedbackPanel();
	}
	
	/// <summary>
	/// The slide to the theme screen waits one second, and the early access panel is hidden at
	/// once.
	/// </summary>
	public void NavigateSingleplayerThemes() {
		SoundManager.Instance.playMenuButtonA();
		SoundManager.Instance.playWoosh(0.5f);

		if (singlePlayerSelector.gameObject.activeInHierarchy) {
			singlePlayerSelector.deactivate();
		}
		
		themeSelectorSingleplayer.activate();
		
		TweenPosition tp = TweenPosition.Begin(container, 0.5f, new Vector3(-3840, 0, 0));
		tp.delay = 1f;
		tp.animationCurve = screenAnimationCurve;
		
		earlyAccessPanel.transform.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Same slide with a 0.5-second delay; in the demo the early access panel pops in after one
	/// second.
	/// </summary>
	public void NavigateMultiplayerThemes() {
		SoundManager.Instance.playMenuButtonA();
		SoundManager.Instance.playWoosh(0f);
		
		if (multiplayerSelector.gameObject.activeInHierarchy) {
			multiplayerSelector.deactivate();
		}
		
		themeSelectorMultiplayer.activate();
		
		TweenPosition tp = TweenPosition.Begin(container, 0.5f, new Vector3(-3840, 0, 0));
		tp.delay = 0.5f;
		tp.animationCurve = screenAnimationCurve;
		
		earlyAccessPanel.transform.localScale = Vector3.zero;
		
		if (UIManager.isDemo) {
			TweenScale ts = TweenScale.Begin(earlyAccessPanel, 0.3f, new Vector3(1, 1, 1));
			ts.from = Vector3.zero;
			ts.delay = 1f;
			ts.animationCurve = popEasyIn;
		}
	}
	
	/// <summary>
	/// Every start persists the level index and picks a scene name; the scene itself loads later in
	/// Update after the fade-out.
	/// </summary>
	public void startGame(GameTheme selectedGameTheme, int selectedLayoutIndex) {
		TutorialUI.runTutorial = true;
		
		// A random theme draws the next level from the persisted queue instead of using the
		// arguments.
		if (selectedGameTheme == GameTheme.RandomTheme) {
			int levelNumber = -1;
			
			// When the queue starts with the level just played, that entry and its ';' are
			// dropped, so it is not drawn again right away.
			if (!string.IsNullOrEmpty(randomList) && randomList.StartsWith(lastLevel + ";")) {
				randomList = randomList.Length > 2 ? randomList.Substring(2) : string.Empty;
			}
			
			// An empty queue is refilled with a shuffle of the pool: each pass takes a random
			// entry, appends it and removes it. The demo pool {0, 3, 6} could give "3;0;6;".
			if (string.IsNullOrEmpty(randomList)) {
				List<int> arrayLevelNumbers = new List<int>(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 });
				
				if (UIManager.isDemo) {
					arrayLevelNumbers = new List<int>(new int[] { 0, 3, 6 });
				}
				
				List<int> arrayLevelsPicked = new List<int>();
				int index = 0;
				string strList = string.Empty;
				while(arrayLevelNumbers.Count > 0) {
					index = Random.Range(0, arrayLevelNumbers.Count);
					levelNumber = arrayLevelNumbers[index];
					
					if (!arrayLevelsPicked.Contains(levelNumber)) {
						strList += string.Format("{0};", levelNumber);
						
						arrayLevelsPicked.Add(levelNumber);
						arrayLevelNumbers.Remove(levelNumber);
					}
				}
				
				randomList = strList;
			}
			
			string changelist = randomList;
			// Takes the first one-digit entry and removes it with its ';'. Level 7 gives theme 7 /
			// 3 = 2 and layout 7 % 3 = 1.
			levelNumber = int.Parse(changelist.Substring(0, 1));
			changelist = changelist.Length > 2 ? changelist.Substring(2) : string.Empty;
			randomList = changelist;
			
			selectedGameTheme = (GameTheme)(levelNumber / 3);
			selectedLayoutIndex = levelNumber % 3;
		}
		
		lastLevel = ((int)selectedGameTheme * 3) + selectedLayoutIndex;

		// Layout index 1 becomes "02", matching the two-digit suffix of the arena and last-man
		// scene names.
		string layoutNumber = (selectedLayoutIndex + 1).ToString().PadLeft(2, '0');
		
		UIManager.theme = selectedGameTheme;
		GameMode selectedGameMode = gameModesSelector.selectedMode;
		
		// Theme and mode select the scene; a combination not listed leaves sceneLoadName at its
		// previous value.
		if (selectedGameTheme == GameTheme.Forest) {
			if (selectedGameMode == GameMode.Singleplayer) {
				sceneLoadName = "ForestSingleplayer";
			} else if (selectedGameMode == GameMode.Arena) {
				sceneLoadName = "ForestArena" + layoutNumber;
			} else if (selectedGameMode == GameMode.Deathmatch) {
				sceneLoadName = "ForestLastMan" + layoutNumber;
			}
		} else if (selectedGameTheme == GameTheme.Ice) {
			if (selectedGameMode == GameMode.Singleplayer) {
				sceneLoadName = "IceSingleplayer";
			} else if (selectedGameMode == GameMode.Arena) {
				sceneLoadName = "IceArena" + layoutNumber;
			} else if (selectedGameMode == GameMode.Deathmatch) {
				sceneLoadName = "IceLastMan" + layoutNumber;
			}
		} else if (selectedGameTheme == GameTheme.Cavern) {
			if (selectedGameMode == GameMode.Singleplayer) {
				sceneLoadName = "CavernSingleplayer";
			} else if (selectedGameMode == GameMode.Arena) {
				sceneLoadName = "CavernArena" + layoutNumber;
			} else if (selectedGameMode == GameMode.Deathmatch) {
				sceneLoadName = "CavernLastMan" + layoutNumber;
			}
		}
		
		SoundManager.Instance.playMenuButtonStart();
		
		// The load starts only when a fade manager exists and has finished fading in; the camera
		// moves up and narrows its orthographic size during the fade-out.
		if (FadeManager.Instance != null && FadeManager.Instance.isFadeIn) {
			TweenPosition tp1 = TweenPosition.Begin(Camera.main.gameObject, 0.3f, new Vector3(0, 150, 0));
			tp1.animationCurve = cameraTransition;
			
			TweenOrthoSize ta1 = TweenOrthoSize.Begin(Camera.main.gameObject, 0.3f, 0.4f);
			ta1.animationCurve = cameraTransition;

			fadeLevel = true;
			FadeManager.Instance.fadeOut();
		}
	}
	
	/// <summary>
	/// Slides the feedback tab into view and enables F1; it does nothing when feedback is disabled.
	/// </summary>
	void openFeedbackPanel() {
		if (UIManager.isFeedbackEnabled) {
			TweenPosition.Begin(feedbackPanel, 0.3f, Vector3.zero);
			isFeedbackOpen = true;
		}
	}
	
	/// <summary>
	/// Slides the tab 100 units up out of view and disables F1; it does nothing when feedback is
	/// disabled.
	/// </summary>
	void closeFeedbackPanel() {
		if (UIManager.isFeedbackEnabled) {
			TweenPosition.Begin(feedbackPanel, 0.3f, new Vector3(0, 100, 0));
			isFeedbackOpen = false;
		}
	}
	
	/// <summary>
	/// Setting dontShowFeedback fails the Start condition, so the popup is not shown again; the
	/// close tween is the same one cancelQuit uses. The location is reported before the form opens.
	/// </summary>
	public void giveFeedback() {
		UIManager.openFeedback = false;
		UIManager.dontShowFeedback = true;
		SoundManager.Instance.playMenuResume();
		TweenScale ts = TweenScale.Begin(feedback, 0.1f, new Vector3(1.2f,1.2f,1f));
		ts.animationCurve = panelScaleEasyOut;
		ts.from = new Vector3(1,1,1);
		
		TweenPosition tp = TweenPosition.Begin(feedback, 0.1f, new Vector3(0,50,0));
		tp.animationCurve = panelEasyOut;
		tp.from = new Vector3(0,0,0);
		
		TweenAlpha ta = TweenAlpha.Begin(feedbackBackground.gameObject, 0.1f, 0f);
		ta.from = 0.6f;
		
		sendFeedbackForm("Popup Menu " + UIManager.mode.ToString());
		Application.OpenURL("https://docs.google.com/forms/d/FEEDBACK_FORM_ID/viewform");
	}
	
	/// <summary>
	/// Closes the popup the same way but opens no form.
	/// </summary>
	public void feedbackNotNow() {
		UIManager.openFeedback = false;
		UIManager.dontShowFeedback = true;
		SoundManager.Instance.playMenuResume();
		
		TweenScale ts = TweenScale.Begin(feedback, 0.1f, new Vector3(1.2f,1.2f,1f));
		ts.animationCurve = panelScaleEasyOut;
		ts.from = new Vector3(1,1,1);
		
		TweenPosition tp = TweenPosition.Begin(feedback, 0.1f, new Vector3(0,50,0));
		tp.animationCurve = panelEasyOut;
		tp.from = new Vector3(0,0,0);
		
		TweenAlpha ta = TweenAlpha.Begin(feedbackBackground.gameObject, 0.1f, 0f);
		ta.from = 0.6f;
	}
	
	/// <summary>
	/// Sets ignoreFeedbackWindow instead of dontShowFeedback; either flag alone keeps Start from
	/// showing the popup.
	/// </summary>
	public void feedbackDontAskAgain() {
		UIManager.openFeedback = false;
		UIManager.ignoreFeedbackWindow = true;
		SoundManager.Instance.playMenuResume();
		
		TweenScale ts = TweenScale.Begin(feedback, 0.1f, new Vector3(1.2f,1.2f,1f));
		ts.animationCurve = panelScaleEasyOut;
		ts.from = new Vector3(1,1,1);
		
		TweenPosition tp = TweenPosition.Begin(feedback, 0.1f, new Vector3(0,50,0));
		tp.animationCurve = panelEasyOut;
		tp.from = new Vector3(0,0,0);
		
		TweenAlpha ta = TweenAlpha.Begin(feedbackBackground.gameObject, 0.1f, 0f);
		ta.from = 0.6f;
	}
	#endregion
	
	#region Web calls
	
	/// <summary>
	/// Hides press start and locks input until the reply. Posts a JSON object with the store as an
	/// integer, the version with two decimals in invariant culture (0.9 becomes "0.90"), and the
	/// build, in a form field named "o".
	/// </summary>
	void checkUpdate() {
		pressStart.gameObject.SetActive(false);
		updateLabel.gameObject.SetActive(true);
		updateTimer = 0.5f;
		checkingForUpdates = true;
		lockInput = true;
		
		Hashtable o = new Hashtable();
		o.Add("store", (int)UIManager.currentStore);
		o.Add("version", string.Format(CultureInfo.InvariantCulture, "{0:0.00}", UIManager.version));
		o.Add("build", UIManager.buildVersion);

		string jsonObj = Procurios.Public.JSON.JsonEncode(o);
		Debug.Log(jsonObj);
		
		WWWForm form = new WWWForm();
		
		form.AddField("o", jsonObj );
		WWW w = new WWW("http://studio.example/dev/porcunipine/update.php", form);
		StartCoroutine(WaitForRequest(w));
	}
	
	/// <summary>
	/// Posts only the location string; the reply is only logged.
	/// </summary>
	void sendFeedbackForm(string location) {
		WWWForm form = new WWWForm();

		form.AddField("param", location);
		WWW w = new WWW("http://studio.example/dev/porcunipine/feedback.php", form);
		StartCoroutine(WaitFeedbackForm(w));
	}
	
	IEnumerator WaitForRequest(WWW www)
 	{
	    yield return www;
		
		// Cleared before parsing, so a failed request or empty reply never shows a panel.
		isUpdateAvailable = false;
		if (www.error == null) {
 			Debug.Log("WWW Ok!: " + www.text);
			
			if (!string.IsNullOrEmpty(www.text)) {
				// Reads the keys update, version, build and url. A missing key or bad value is
				// caught and logged, and fields parsed before the failure keep their new values.
				Hashtable result = (Hashtable)Procurios.Public.JSON.JsonDecode(www.text);

				try {
					isUpdateAvailable = bool.Parse(result["update"].ToString());

					Debug.Log("isUpdateAvailable " + isUpdateAvailable);
					
					updateVersion = System.Convert.ToSingle(result["version"], CultureInfo.InvariantCulture);
					updateBuild = int.Parse(result["build"].ToString());
					
					Debug.Log("VERSION - " + updateVersion);
					Debug.Log("BUILD - " + updateBuild);
					
					updateAddress = WWW.UnEscapeURL(result["url"].ToString());
					
					Debug.Log("URL " + updateAddress);

				} catch (System.Exception ex) {
					Debug.Log("Error" + ex.Message);
				}
			}
		} else {
			 Debug.Log("WWW Error: "+ www.error);
		}

		// Restores the intro label and ends the check. lockInput follows the feedback popup,
		// because Start may have opened it while the request was running.
		pressStart.gameObject.SetActive(true);
		updateLabel.gameObject.SetActive(false);
		checkingForUpdates = false;
		lockInput = feedbackUI.activeInHierarchy;
	}
	
	/// <summary>
	/// True only for an absolute address with an http or https scheme; an empty or relative string
	/// gives false.
	/// </summary>
	private static bool isWebAddress(string address) {
		System.Uri uri;
		return System.Uri.TryCreate(address, System.UriKind.Absolute, out uri)
			&& (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
	}
	
	/// <summary>
	/// Waits for the feedback post and logs either the reply text or the error.
	/// </summary>
	IEnumerator WaitFeedbackForm(WWW www) {
		yield return www;
		
		if (www.error == null) {
 			Debug.Log("WWW Ok!: " + www.text);
		} else {
			 Debug.Log("WWW Error: "+ www.error);
		}
	}
	#endregion
}
