/*
 * Runs the multiplayer character-select screen by polling a set of PlayerSelector slots each frame
 * to decide when the start prompt appears and when to move on. When at least two slots hold a type
 * and no joined slot is still choosing, an accept from any joined player copies the four slot
 * types into UIManager and navigates to the theme screen. activate rebuilds the shared selection
 * list and every slot, and deactivate starts a static countdown that this class and each slot read
 * to ignore input until the screen is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (CustomInputManager))]
public class MultiplayerSelector : MonoBehaviour
{
	public PlayerSelector[] players;
	public GameObject start;
	private CustomInputManager input;
	private float inputTimer = 0f;
	private float inputDelay = 0.25f;
	public static float deactivateTimer = 0;
	
	// Use this for initialization
	void Start ()
	{
		input = GetComponent<CustomInputManager> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The screen stays visible while this counts down so the transition can play, and is only
		// disabled once the countdown crosses zero.
		if (deactivateTimer > 0) {
			deactivateTimer -= Time.deltaTime;
			if (deactivateTimer <= 0) {
				this.gameObject.SetActive (false);
			}
		}

		if (gameObject.activeInHierarchy && deactivateTimer <= 0 && !MenuManager.Instance.lockInput) {
			if (inputTimer <= 0) {
				int numberOfPlayers = 0;
				bool allReady = true;
				for (int i = 0; i < players.Length; i++) {
					// A slot blocks the start only if its input has joined and it has no type yet;
					// bot slots already hold a type, so they add to the count without blocking.
					if (players [i].input.isSet () && players [i].type == PorcupineType.None) {
						allReady = false;
					}
					if (players [i].type != PorcupineType.None) {
						numberOfPlayers++;
					}
				}
				
				start.SetActive (numberOfPlayers > 1 && allReady);
				
				if (start.activeInHierarchy) {
					bool acceptDown = false;
					
					for (int i = 0; i < players.Length; i++) {
						if (players [i].input.isSet () && players [i].input.isAcceptDown ()) {
							acceptDown = true;
						}
					}
					
					if (acceptDown && allReady) {
						inputTimer = inputDelay;
						
						// Slots 0 to 3 are read directly, so players needs at least four entries.
						UIManager.playerOneType = players [0].type;
						UIManager.playerTwoType = players [1].type;
						UIManager.playerThreeType = players [2].type;
						UIManager.playerFourType = players [3].type;
						
						MenuManager.Instance.NavigateMultiplayerThemes ();
					}
				}
				
				if (players [0].type == PorcupineType.None && input.isCancelDown ()) {
					MenuManager.Instance.NavigateGameModes ();
				}
			} else {
				inputTimer -= Time.deltaTime;
			}
		}
	}
	
	public void activate (bool reset)
	{
		PlayerSelector.selectedPlayers = new List<PorcupineType> ();
		this.gameObject.SetActive (true);
		
		for (int i = 0; i < players.Length; i++) {
			// The last slots become bots: with numberBots 2, i=2 gives 1<2 and i=3 gives 0<2,
			// while slots 0 and 1 stay human.
			players [i].init (reset, 3 - i < UIManager.numberBots);
		}
		
		inputTimer = MenuManager.screenTranstionInputDelay;
		deactivateTimer = 0;
	}
	
	public void deactivate ()
	{
		deactivateTimer = MenuManager.screenTranstionDisableScreen * 2;
		inputTimer = MenuManager.screenTranstionInputDelay;
	}		
}
