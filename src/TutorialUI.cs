/*
 * Runs a tutorial overlay before play: on the first LateUpdate with runTutorial set, it optionally
 * zooms the main camera, slides the panels in with staggered tweens and, once they settle, waits
 * for any player's accept press to slide them out and resume the game. When UIManager's feedback
 * flags allow, a feedback popup appears first, and lockInput holds the tutorial back until the
 * popup's background fades to zero. The three public feedback handlers clear the popup flags and
 * fade it out. Resuming restores Time.timeScale to 1 and sound, then disables this object.
 */
using UnityEngine;
using System.Collections;

public class TutorialUI : MonoBehaviour {
	public UICamera cameraGUI;
	public GameObject background;
	public GameObject firstPanel;
	public GameObject secondPanel;
	public GameObject thirdPanel;
	public GameObject prepare;
	public GameObject skipButton;
	public AnimationCurve cameraTransition;
	public AnimationCurve tutorialInPanelCurve;
	public AnimationCurve tutorialOutPanelCurve;
	public AnimationCurve panelEasyIn;
	public AnimationCurve panelEasyOut;
	public AnimationCurve panelScaleEasyIn;
	public AnimationCurve panelScaleEasyOut;
	
	/// <summary>
	/// Static, so it is shared by every instance; LateUpdate does nothing while it is false, and it
	/// is cleared as soon as the enter animation starts.
	/// </summary>
	public static bool runTutorial = true;
	
	public GameObject feedbackUI;
	public GameObject feedback;
	public GameObject[] feedbackButtons;
	public UISprite feedbackBackground;
	
	/// <summary>
	/// True while the feedback popup is pending; it blocks both the enter animation and accept
	/// presses.
	/// </summary>
	private bool lockInput = false;
	private bool isWaitingInput = false;
	/// <summary>
	/// Countdowns in seconds; a positive value means the countdown is running.
	/// </summary>
	private float elapsedTimePanelsIn = 0;
	private float elapsedTimeToBackGame = 0;
	/// <summary>
	/// Base tween length; the panels' enter tweens use twice this value.
	/// </summary>
	private float animationTimer = 0.25f;
	private bool zoomIn = true;
	// Use this for initialization
	void Start () {
		zoomIn = runTutorial;
		
		// This must match the condition in LateUpdate that opens the popup, or input would stay
		// locked with no popup to unlock it.
		if( UIManager.openFeedback && !UIManager.ignoreFeedbackWindow && UIManager.isFeedbackEnabled && !UIManager.dontShowFeedback) {
			lockInput = true;	
		}
	}
	// Update is called once per frame
	void Update () {
		// While the popup is active, only it is driven, and the tutorial logic below is skipped.
		if( feedbackUI.activeInHierarchy ) {
			UIManager.updateTimer();
			UIManager.updateInput(cameraGUI);
			// The alpha only reaches 0 after a feedback handler fades it out. Clearing lockInput
			// lets the next LateUpdate start the enter animation, with no delay because zoomIn is
			// already false.
			if( feedbackBackground.finalAlpha == 0 ) {
				lockInput = false;
				feedbackBackground.alpha = 0.1f;
				feedbackUI.SetActive(false);
			}
			return;
		}
		
		
		if(isWaitingInput && !lockInput) {
			// The first player who presses accept triggers the exit; the break stops a second exit
			// in the same frame.
			for (int i = 0; i < PlayerCollection.Instance.players.Count; i++) {
				Player p = PlayerCollection.Instance.players[i];
				if(p.input.isAcceptDown()) {
					doExitAnimation();
					break;
				}
			}
		}
		
		// RealTime.deltaTime ignores Time.timeScale, so these countdowns advance even though the
		// timescale is only set back to 1 at the end.
		if(elapsedTimePanelsIn>0) {
			elapsedTimePanelsIn -= RealTime.deltaTime;
			if(elapsedTimePanelsIn <= 0) {
				isWaitingInput = true;
			}
		}
		
		if(elapsedTimeToBackGame>0) {
			elapsedTimeToBackGame -= RealTime.deltaTime;
			if(elapsedTimeToBackGame <= 0) {
				SoundManager.Instance.resume();
				Time.timeScale = 1f;
				gameObject.SetActive(false);
			}
		}
	}
	
	void LateUpdate() {
		if(runTutorial) {
			if(!lockInput) {
				runTutorial = false;
				// With the zoom, the panels wait an extra 0.5 s so the camera tween (0.1 s delay
				// plus 0.3 s) can finish first.
				doEnterAnimation(zoomIn?0.5f:0);
			}
		
			// The zoom runs even while input is locked, so the camera moves behind the popup.
			if(zoomIn) {
				zoomIn = false;
				zoomInAnimation();
				if(UIManager.openFeedback && !UIManager.ignoreFeedbackWindow && UIManager.isFeedbackEnabled && !UIManager.dontShowFeedback) {
					feedbackUI.SetActive(true);
					feedbackBackground.alpha = 0.1f;
					
					SoundManager.Instance.playPanelHit(0f);
					TweenScale ts = TweenScale.Begin( feedback, 0.3f, new Vector3(1,1,1));
					ts.animationCurve = panelScaleEasyIn;
					ts.from = new Vector3(1.2f, 1.2f, 1f);
					// Each popup tween waits 1.2 s before it starts.
					ts.delay = 1.2f;
					
					TweenPosition tp = TweenPosition.Begin(feedback, 0.1f, new Vector3(0,0,0));
					tp.animationCurve = panelEasyIn;
					tp.from = new Vector3(0,0,0);
					tp.delay = 1.2f;
					
					TweenAlpha ta = TweenAlpha.Begin(feedbackBackground.gameObject, 0.3f, 0.6f);
					ta.from = 0.1f;
					ta.delay = 1.2f;
					
					// Only the first button gets OnSelect(true) and the others get false, so the
					// highlight matches the selected object.
					UICamera.selectedObject = feedbackButtons[0];
					for(int i = 0; i< feedbackButtons.Length; i++) {
						feedbackButtons[i].SendMessage("OnSelect", i == 0, SendMessageOptions.DontRequireReceiver);	
					}
				}
			}
		}
	}
	
	private void zoomInAnimation() {
		// Changes the orthographic size from 4 to 12 over 0.3 s, after a 0.1 s delay.
		TweenOrthoSize tp = TweenOrthoSize.Begin(Camera.main.gameObject, 0.3f, 12);
		tp.animationCurve = cameraTransition;
		tp.delay = 0.1f;
		tp.from = 4;
	}
	
	private void doEnterAnimation(float fadeDelay) {
		TweenAlpha ta = TweenAlpha.Begin(background.gameObject, 0.3f, 0.6f);
		ta.delay = fadeDelay + 0.3f;
		ta.from = 0.1f;
		
		TweenPosition tp = TweenPosition.Begin(prepare, animationTimer, new Vector3(0,310,0));
		tp.animationCurve = tutorialInPanelCurve;
		tp.from = new Vector3(-1300, 310,0);
		tp.delay = fadeDelay + 0.4f;
		
		tp = TweenPosition.Begin(firstPanel, animationTimer*2, new Vector3(-420,0,0));
		tp.animationCurve = tutorialInPanelCurve;
		tp.from = new Vector3(-420,1200,0);
		tp.delay = fadeDelay + 0.3f;
		
		SoundManager.Instance.playWoosh(0.6f);
		tp = TweenPosition.Begin(secondPanel, animationTimer*2, new Vector3(0,0,0));
		tp.animationCurve = tutorialInPanelCurve;
		tp.from = new Vector3(0,1200,0);
		tp.delay = fadeDelay + 0.4f;
		
		tp = TweenPosition.Begin(thirdPanel, animationTimer*2, new Vector3(420,0,0));
		tp.animationCurve = tutorialInPanelCurve;
		tp.from = new Vector3(420,1200,0);
		tp.delay = fadeDelay + 0.5f;
		
		tp = TweenPosition.Begin(skipButton, animationTimer*2, new Vector3(0,-450,0));
		tp.animationCurve = tutorialInPanelCurve;
		tp.from = new Vector3(0,-700,0);
		tp.delay = fadeDelay + 0.4f;
		
		// Accept presses are ignored until this runs out: 0.8 s plus the delay, for example 1.3 s
		// when zooming.
		elapsedTimePanelsIn = fadeDelay + 0.8f;
	}
	
	private void doExitAnimation() {
		TweenAlpha ta = TweenAlpha.Begin(background.gameObject, 0.3f, 0);
		ta.from = 0.6f;
		ta.delay = 0.6f;
		
		TweenPosition tp = TweenPosition.Begin(prepare, animationTimer, new Vector3(1300,310,0));
		tp.animationCurve = tutorialOutPanelCurve;
		tp.from = new Vector3(0, 310,0);
		tp.delay = 0.15f;
		
		tp = TweenPosition.Begin(firstPanel, animationTimer, new Vector3(-420,-1200,0));
		tp.animationCurve = tutorialOutPanelCurve;
		tp.from = new Vector3(-420,0,0);
		tp.delay = 0.25f;
		
		tp = TweenPosition.Begin(secondPanel, animationTimer, new Vector3(0,-1200,0));
		tp.animationCurve = tutorialOutPanelCurve;
		tp.from = new Vector3(0,0,0);
		tp.delay = 0.35f;
		
		tp = TweenPosition.Begin(thirdPanel, animationTimer, new Vector3(420,-1200,0));
		tp.animationCurve = tutorialOutPanelCurve;
		tp.from = new Vector3(420,0,0);
		tp.delay = 0.45f;
		
		TweenScale.Begin(skipButton, 0.3f, new Vector3(0.9f, 0.9f, 0.9f));
		
		tp = TweenPosition.Begin(skipButton, animationTimer, new Vector3(0,-700,0));
		tp.animationCurve = tutorialOutPanelCurve;
		tp.from = new Vector3(0,-450,0);
		tp.delay = 0.15f;
		
		// After this countdown the game resumes and the object disables itself.
		elapsedTimeToBackGame = 0.8f;
		// Clearing this stops a later accept press from starting the exit a second time.
		isWaitingInput = false;
		SoundManager.Instance.playMenuButtonStart();
		
		SoundManager.Instance.playTutorialWoosh();
	}
	
	
	public void giveFeedback() {
		UIManager.openFeedback = false;
		// Either dontShowFeedback or ignoreFeedbackWindow blocks the popup condition; this handler
		// and feedbackNotNow set the first, and feedbackDontAskAgain sets the second.
		UIManager.dontShowFeedback = true;
		SoundManager.Instance.playMenuResume();
		
		TweenScale ts = TweenScale.Begin( feedback, 0.1f, new Vector3(1.2f, 1.2f, 1f));
		ts.animationCurve = panelScaleEasyOut;
		ts.from = new Vector3(1,1,1);
		
		TweenPosition tp = TweenPosition.Begin(feedback, 0.1f, new Vector3(0,50,0));
		tp.animationCurve = panelEasyOut;
		tp.from = new Vector3(0,0,0);
		
		TweenAlpha ta = TweenAlpha.Begin(feedbackBackground.gameObject, 0.1f, 0f);
		ta.from = 0.6f;
		
		// Reports where the popup was answered, tagged with the current mode, before opening the
		// form in a browser.
		sendFeedbackForm("Popup InGame -" + UIManager.mode.ToString());
		
		Application.OpenURL("https://docs.google.com/forms/d/FEEDBACK_FORM_ID/viewform");
	}
	public void feedbackNotNow() {
		UIManager.openFeedback = false;
		UIManager.dontShowFeedback = true;
		SoundManager.Instance.playMenuResume();
		
		TweenScale ts = TweenScale.Begin( feedback, 0.1f, new Vector3(1.2f, 1.2f, 1f));
		ts.animationCurve = panelScaleEasyOut;
		ts.from = new Vector3(1,1,1);
		
		TweenPosition tp = TweenPosition.Begin(feedback, 0.1f, new Vector3(0,50,0));
		tp.animationCurve = panelEasyOut;
		tp.from = new Vector3(0,0,0);
		
		TweenAlpha ta = TweenAlpha.Begin(feedbackBackground.gameObject, 0.1f, 0f);
		ta.from = 0.6f;
	}
	public void feedbackDontAskAgain() {
		UIManager.openFeedback = false;
		UIManager.ignoreFeedbackWindow = true;
		SoundManager.Instance.playMenuResume();
		
		TweenScale ts = TweenScale.Begin( feedback, 0.1f, new Vector3(1.2f, 1.2f, 1f));
		ts.animationCurve = panelScaleEasyOut;
		ts.from = new Vector3(1,1,1);
		
		TweenPosition tp = TweenPosition.Begin(feedback, 0.1f, new Vector3(0,50,0));
		tp.animationCurve = panelEasyOut;
		tp.from = new Vector3(0,0,0);
		
		TweenAlpha ta = TweenAlpha.Begin(feedbackBackground.gameObject, 0.1f, 0f);
		ta.from = 0.6f;
	}
	
	/// <summary>
	/// Posts one field, then hands the request to a coroutine so this frame is not blocked.
	/// </summary>
	private void sendFeedbackForm (string location) {
		WWWForm form = new WWWForm();
        form.AddField("param" , location);

        WWW www = new WWW("http://game-studio.example/dev/porcunipine/feedback.php", form);
        StartCoroutine(WaitFeedbackForm(www));
	}
	
	/// <summary>
	/// Waits for the request to complete and only logs the reply or the error; nothing else depends
	/// on the result.
	/// </summary>
	IEnumerator WaitFeedbackForm(WWW www) {
		yield return www;
		if (www.error == null) {
			Debug.Log("WWW Ok!: " + www.text);
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}
	}
}
