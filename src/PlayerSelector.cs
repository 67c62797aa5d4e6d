/*
 * Drives one player's slot on the multiplayer character screen: joining with an input device,
 * cycling a carousel of characters left and right, confirming or cancelling, or standing in as a
 * bot when nobody has joined. The static selectedPlayers list is shared by every slot, so a
 * character confirmed in one slot is greyed out and refused in the others. LateUpdate does all
 * per-frame work: it retextures every character, advances one fade-in and one fade-out, then
 * handles input unless MenuManager or the screen's deactivate countdown blocks it. input is only
 * assigned in init, so init must run before the first LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (CustomInputManager))]
public class PlayerSelector : MonoBehaviour {
	public AnimationCurve selectionAnimation;
	public AnimationCurve arrowAnimation;

	public GameObject pressA;
	public GameObject pressAJ;
	public GameObject selectA;
	public GameObject selectJ;
	public GameObject ready;
	public GameObject porcupineContainer;
	/// <summary>
	/// porcupines, materials, shadows and disabledSprites are indexed by the same value, which is
	/// also cast to PorcupineType, so they must stay in the same order and length.
	/// </summary>
	public Animator[] porcupines;
	public tk2dSprite[] shadows;
	public UISprite[] disabledSprites;
	public UISprite[] blockedSprites;

	public Material[] materials;
	public Texture2D[] porcupineTex;
	public Texture2D[] porcupineBWTex;

	public GameObject leftArrow;
	public GameObject rightArrow;

	public GameObject bot;
	private bool isBot = false;

	/// <summary>
	/// Shared by all slots; MultiplayerSelector.activate replaces it with a new empty list each
	/// time the screen opens.
	/// </summary>
	public static List<PorcupineType> selectedPlayers = new List<PorcupineType>();

	[HideInInspector]
	public CustomInputManager input;
	/// <summary>
	/// While true, a ready player cannot cancel back to choosing.
	/// </summary>
	public static bool isThemeSelectionEnabled = false;

	private float fadeInAlpha = 0.0f;
	private float fadeOutAlpha = 0.0f;

	private float fadeVelocity = 4.0f;

	/// <summary>
	/// -1 means no fade is running; otherwise these index the character fading in or out.
	/// </summary>
	private int fadeInIndex = -1;
	private int fadeOutIndex = -1;

	/// <summary>
	/// The character currently shown in this slot, whether or not it has been confirmed.
	/// </summary>
	private int selectedIndex = 0;

	[HideInInspector]
	public PorcupineType type = PorcupineType.None;

	private	float inputTimer = 0f;
	private float inputDelay = 0.25f;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// blockedSprites needs at least two entries; they are only shown in demo mode.
		blockedSprites[0].gameObject.SetActive(UIManager.isDemo);
		blockedSprites[1].gameObject.SetActive(UIManager.isDemo);

		for (int i = 0; i < materials.Length; i++)
		{
			// A character is greyed out when another slot has confirmed it, or when this slot has
			// no input yet; the disabled overlay only shows in the first case, since it is hidden
			// while input is unset.
			if ((selectedPlayers.Contains((PorcupineType)i) && type != (PorcupineType)i) || !input.isSet())
			{
				disabledSprites[i].gameObject.SetActive(input.isSet());
				switch((PorcupineType)i)
				{
				case PorcupineType.Yellow:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Yellow_Grey_Texture"));
					break;
				case PorcupineType.Red:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Red_Grey_Texture"));
					break;
				case PorcupineType.Green:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Green_Grey_Texture"));
					break;
				case PorcupineType.Blue:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Blue_Grey_Texture"));
					break;
				case PorcupineType.Orange:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Orange_Texture_Greyscale"));
					break;
				case PorcupineType.Pink:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Pink_Texture_Greyscale"));
					break;
				}
			}
			else
			{
				disabledSprites[i].gameObject.SetActive(false);
				switch((PorcupineType)i)
				{
				case PorcupineType.Yellow:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Yellow_Texture"));
					break;
				case PorcupineType.Red:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Red_Texture"));
					break;
				case PorcupineType.Green:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Green_Texture"));
					break;
				case PorcupineType.Blue:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Blue_Texture"));
					break;
				case PorcupineType.Orange:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Orange_Texture"));
					break;
				case PorcupineType.Pink:
					materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Pink_Texture"));
					break;
				}
			}

			// Runs after the grey or colour choice above, so in demo mode indices 4 and 5 always
			// end with the black texture and no disabled overlay.
			if(UIManager.isDemo)
			{
				if(i==4 || i== 5)
				{
					disabledSprites[i].gameObject.SetActive(false);
					switch((PorcupineType)i)
					{
					case PorcupineType.Orange:
						materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Orange_Texture_Black"));
						break;
					case PorcupineType.Pink:
						materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load("Textures/Pink_Texture_Black"));
						break;
					}
				}
			}
		}

		// At fadeVelocity 4 a full fade takes about 0.25 s; at 60 fps each frame adds about 0.067,
		// so roughly 15 frames. The last step can pass 1 before the check stops it.
		if (fadeInIndex >= 0 && fadeInAlpha < 1)
		{
			fadeInAlpha += Time.deltaTime * fadeVelocity;
			
			materials[fadeInIndex].SetColor("_Color", new Color(1,1,1,fadeInAlpha));
			shadows[fadeInIndex].color = new Color(1,1,1,fadeInAlpha);
			disabledSprites[fadeInIndex].alpha = fadeInAlpha;
			if(fadeInIndex == 4 || fadeInIndex == 5)
				blockedSprites[fadeInIndex-4].alpha = fadeInAlpha;
		}
		
		if (fadeOutIndex >= 0 && 	fadeOutAlpha > 0)
		{
			fadeOutAlpha -= Time.deltaTime * fadeVelocity;
			
			materials[fadeOutIndex].SetColor("_Color", new Color(1,1,1,fadeOutAlpha));
			shadows[fadeOutIndex].color = new Color(1,1,1,fadeOutAlpha);
			disabledSprites[fadeOutIndex].alpha = fadeOutAlpha;
			if(fadeOutIndex == 4 || fadeOutIndex == 5)
				blockedSprites[fadeOutIndex-4].alpha = fadeOutAlpha;
			
			// Hiding the parent once invisible leaves only the selected character active in the
			// carousel.
			if (fadeOutAlpha <= 0.0f)
			{
				porcupines[fadeOutIndex].transform.parent.gameObject.SetActive(false);
			}
		}
		
		if(!MenuManager.Instance.lockInput && MultiplayerSelector.deactivateTimer <= 0)
		{
			// Human path; a slot whose type is RandomBot is handled in the else branch below.
			if(type != PorcupineType.RandomBot)
			{
				porcupineContainer.SetActive(true);
				bot.SetActive(false);
				
				if(input.isSet())
				{
					// A select prompt is visible only while this player is choosing; once ready,
					// both are hidden and control falls to the else branch.
					if(selectA.activeInHierarchy || selectJ.activeInHierarchy)
					{
						Vector3 direction = input.getDirection();
						
						if (inputTimer <= 0)
						{
							if(direction.x != 0)
							{
								inputTimer = inputDelay;
								
								// A new move can start before the previous fade-out has finished,
								// so that character is snapped to invisible rather than left half
								// faded.
								if (fadeOutIndex >= 0)
								{
									materials[fadeOutIndex].SetColor("_Color", new Color(1,1,1,0));
									shadows[fadeOutIndex].color = new Color(1,1,1,0);
									disabledSprites[fadeOutIndex].alpha = 0;
									if(fadeOutIndex == 4 || fadeOutIndex == 5)
										blockedSprites[fadeOutIndex-4].alpha = 0;
								}
								
								fadeOutIndex = selectedIndex;
								fadeOutAlpha = 1.0f;
								SoundManager.Instance.playMenuSelect();
								
								TweenScale tScale = null;
								TweenPosition tPosition = null;
								
								// Moving right slides the current character off to x -300 and
								// brings the next one in from +300, wrapping past the end: with
								// six characters, index 5 goes to 0.
								if (direction.x > 0)
								{
									tPosition = TweenPosition.Begin(porcupines[selectedIndex].transform.parent.gameObject, 0.3f, new Vector3(-300, -85, -150));
									tPosition.from = new Vector3(0, -85, -150);
									
									tScale = TweenScale.Begin(rightArrow, 0.3f, new Vector3(1,1,1));
									tScale.animationCurve = arrowAnimation;
									tScale.from = new Vector3(0.7f,0.7f,1);
									
									selectedIndex++;
									
									if(selectedIndex > porcupines.Length - 1 )
									{
										selectedIndex = 0;
									}
									
									tPosition = TweenPosition.Begin(porcupines[selectedIndex].transform.parent.gameObject, 0.3f, new Vector3(0, -85, -150));
									tPosition.from = new Vector3(300, -85, -150);
								}
								else
								{
									tPosition = TweenPosition.Begin(porcupines[selectedIndex].transform.parent.gameObject, 0.3f, new Vector3(300, -85, -150));
									tPosition.from = new Vector3(0, -85, -150);
									
									tScale = TweenScale.Begin(leftArrow, 0.3f, new Vector3(1,1,1));
									tScale.animationCurve = arrowAnimation;
									tScale.from = new Vector3(0.7f,0.7f,1);
									
									selectedIndex--;
									
									if(selectedIndex < 0)
									{
										selectedIndex = porcupines.Length - 1;
									}
									
									tPosition = TweenPosition.Begin(porcupines[selectedIndex].transform.parent.gameObject, 0.3f, new Vector3(0, -85, -150));
									tPosition.from = new Vector3(-300, -85, -150);
								}
								
								porcupines[selectedIndex].transform.parent.gameObject.SetActive(true);
								
								fadeInIndex = selectedIndex;
								fadeInAlpha = 0.0f;
							}
							
							// Refused if another slot already confirmed this character, or in demo
							// mode for Orange and Pink.
							if (input.isAcceptDown())
							{
								PorcupineType selectedPlayer = (PorcupineType)selectedIndex;
								
								if (selectedPlayers.Contains(selectedPlayer) || (UIManager.isDemo && (selectedPlayer == PorcupineType.Orange || selectedPlayer == PorcupineType.Pink)))
								{
									SoundManager.Instance.playMenuWrong();
								}
								else
								{
									// Confirming swaps the select prompt for ready, hides the
									// arrows and adds the type to the shared list, which greys it
									// out in every other slot.
									inputTimer = inputDelay;
									
									selectA.SetActive(false);
									selectJ.SetActive(false);
									ready.SetActive(true);
									
									leftArrow.SetActive(false);
									rightArrow.SetActive(false);
									
									type = (PorcupineType)selectedIndex;
									selectedPlayers.Add(type);
									
									porcupines[selectedIndex].SetBool("isSelected",true);

									SoundManager.Instance.playPorcunipineSelected((PorcupineType)selectedIndex);
									SoundManager.Instance.playMenuButtonReady();
								}
							}
							
							// Slot 0 cannot leave here; its cancel is left to MultiplayerSelector,
							// which navigates back only while slot 0 has no type. init() releases
							// this slot's input and keeps its bot flag.
							if (input.isCancelDown() && ((int)input.index) != 0)
							{
								SoundManager.Instance.playMenuButtonBack();
								init();
							}
						}
						else
						{
							inputTimer -= Time.deltaTime;
						}
					}
					else
					{
						if(ready.activeInHierarchy)
						{
							// Un-readying removes this type from the shared list, freeing the
							// character for other slots, and restores the prompt matching the
							// device.
							if(!isThemeSelectionEnabled && input.isCancelDown())
							{
								selectedPlayers.Remove(type);
								
								selectA.SetActive(!CustomInputManager.inputList[(int)input.index].isKeyboard);
								selectJ.SetActive(CustomInputManager.inputList[(int)input.index].isKeyboard);
								ready.SetActive(false);
								
								leftArrow.SetActive(true);
								rightArrow.SetActive(true);
								
								type = PorcupineType.None;
								
								porcupines[selectedIndex].SetBool("isSelected",false);		

								SoundManager.Instance.playMenuButtonBack();
							}
						}
					}
				}
				else
				{
					// Slots join in order: this slot may only try to claim an input once every
					// lower-indexed input is set, so slot 2 waits until inputs 0 and 1 are set.
					bool shouldSetPlayer = true;
					
					for (int i = 0; i < (int)input.index; i++)
					{
						if (!CustomInputManager.inputList[i].isSet)
						{
							shouldSetPlayer = false;
							break;
						}
					}	
					
					if (shouldSetPlayer)
					{
						input.trySet();
						
						if (input.isSet())
						{
							SoundManager.Instance.playMenuButtonA();
							
							// On joining, the carousel starts on the character whose index equals
							// this slot's input index, with every other character hidden and
							// recentred.
							selectedIndex = (int)input.index;
							type = PorcupineType.None;
							
							for (int i = 0; i < porcupines.Length; i++)
							{							
								porcupines[i].transform.parent.localPosition = new Vector3(0, -85, -150);
								
								materials[i].SetColor("_Color", new Color(1,1,1,0));
								shadows[i].color = new Color(1,1,1,0);
							}
							
							materials[selectedIndex].SetColor("_Color", new Color(1,1,1,1));
							shadows[selectedIndex].color = new Color(1,1,1,1);
							
							pressA.SetActive(false);
							pressAJ.SetActive(false);
							
							selectA.SetActive(!CustomInputManager.inputList[(int)input.index].isKeyboard);
							selectJ.SetActive(CustomInputManager.inputList[(int)input.index].isKeyboard);
							ready.SetActive(false);
							
							leftArrow.SetActive(true);
							rightArrow.SetActive(true);
						}
						else
						{
							// Not joined: pressAJ is shown while no set input uses the keyboard,
							// otherwise pressA.
							bool isKeyboardFree = true;
							
							for (int i = 0; i < CustomInputManager.inputList.Length; i++)
							{
								if (CustomInputManager.inputList[i].isSet && CustomInputManager.inputList[i].isKeyboard)
								{
									isKeyboardFree = false;
									break;
								}
							}
							
							pressA.SetActive(!isKeyboardFree);
							pressAJ.SetActive(isKeyboardFree);
						}
					}
					else
					{
						bool isKeyboardFree = true;
						
						for (int i = 0; i < CustomInputManager.inputList.Length; i++)
						{
							if (CustomInputManager.inputList[i].isSet && CustomInputManager.inputList[i].isKeyboard)
							{
								isKeyboardFree = false;
								break;
							}
						}
						
						pressA.SetActive(!isKeyboardFree);
						pressAJ.SetActive(isKeyboardFree);
					}
					
				}
			}
			else
			{
				// if it is a bot, make sure input is never set
				if(input.isSet())
					input.reset();
				
				bool shouldSetPlayer = true;
				
				for (int i = 0; i < (int)input.index; i++)
				{
					if (!CustomInputManager.inputList[i].isSet)
					{
						shouldSetPlayer = false;
						break;
					}
				}	
				
				// Uses the same ordered-join rule as the human path; when a player takes over,
				// setting type to None sends the slot down the human path on the next frame.
				if (shouldSetPlayer)
				{
					input.trySet();
					
					if (input.isSet())
					{
						SoundManager.Instance.playMenuButtonA();

						selectedIndex = (int)input.index;
						type = PorcupineType.None;
						
						for (int i = 0; i < porcupines.Length; i++)
						{							
							porcupines[i].transform.parent.localPosition = new Vector3(0, -85, -150);
							
							materials[i].SetColor("_Color", new Color(1,1,1,0));
							shadows[i].color = new Color(1,1,1,0);
						}
						
						materials[selectedIndex].SetColor("_Color", new Color(1,1,1,1));
						shadows[selectedIndex].color = new Color(1,1,1,1);
						
						pressA.SetActive(false);
						pressAJ.SetActive(false);
						
						selectA.SetActive(!CustomInputManager.inputList[(int)input.index].isKeyboard);
						selectJ.SetActive(CustomInputManager.inputList[(int)input.index].isKeyboard);
						ready.SetActive(false);
						
						porcupineContainer.SetActive(true);
						bot.SetActive(false);
						
						leftArrow.SetActive(true);
						rightArrow.SetActive(true);
					}
					else
					{
						bool isKeyboardFree = true;
						
						for (int i = 0; i < CustomInputManager.inputList.Length; i++)
						{
							if (CustomInputManager.inputList[i].isSet && CustomInputManager.inputList[i].isKeyboard)
							{
								isKeyboardFree = false;
								break;
							}
						}
						
						// Still a bot: the character carousel is swapped for the bot display while
						// the join prompt stays visible.
						porcupineContainer.SetActive(false);
						bot.SetActive(true);

						pressA.SetActive(!isKeyboardFree);
						pressAJ.SetActive(isKeyboardFree);
					}
				}
				else
				{
					bool isKeyboardFree = true;
					
					for (int i = 0; i < CustomInputManager.inputList.Length; i++)
					{
						if (CustomInputManager.inputList[i].isSet && CustomInputManager.inputList[i].isKeyboard)
						{
							isKeyboardFree = false;
							break;
						}
					}
					
					porcupineContainer.SetActive(false);
					bot.SetActive(true);
					pressA.SetActive(!isKeyboardFree);
					pressAJ.SetActive(isKeyboardFree);
				}
				
			}
		}
	}

	/// <summary>
	/// Full reset that keeps the current bot flag, so a bot slot stays a bot after the player
	/// leaves.
	/// </summary>
	public void init()
	{
		init(true, isBot);
	}

	/// <summary>
	/// Clears the bot flag in addition to resetting.
	/// </summary>
	public void init(bool reset)
	{
		init(reset,false);
	}

	/// <summary>
	/// With reset, the slot releases its input (except slot 0, which keeps its device) and starts
	/// on the character matching its input index. Without reset, the type saved in UIManager for
	/// this slot is restored as the shown character, a value of 10 or above or RandomBot makes the
	/// slot a bot, and None falls back to the input index.
	/// </summary>
	public void init(bool reset,bool isBot)
	{
		fadeInIndex = -1;
		fadeOutIndex = -1;

		this.isBot = isBot;

		inputTimer = inputDelay;
		// This is the only place input is assigned; LateUpdate relies on it.
		input = GetComponent<CustomInputManager>();

		if ((int)input.index != 0 && reset)
		{
			input.reset();
		}
	
		if (reset)
		{
			selectedIndex = (int)input.index;
		}
		else
		{
			switch(input.index)
			{
				case InputIndex.One:
				if((int)UIManager.playerOneType >= 10 || UIManager.playerOneType ==  PorcupineType.RandomBot)
				{
					selectedIndex = (int)input.index;
					this.isBot = true;
				}
				else if(UIManager.playerOneType != PorcupineType.None)
				{
					selectedIndex = (int)UIManager.playerOneType;
				}
				else
				{
					selectedIndex = (int)input.index;
				}
				break;
				case InputIndex.Two:
				if((int)UIManager.playerTwoType >= 10 || UIManager.playerTwoType ==  PorcupineType.RandomBot)
				{
						selectedIndex = (int)input.index;
						this.isBot = true;
				}
				else if(UIManager.playerTwoType != PorcupineType.None)
				{
					selectedIndex = (int)UIManager.playerTwoType;
				}
				else
				{
					selectedIndex = (int)input.index;
				}
				break;
				case InputIndex.Three:
					if((int)UIManager.playerThreeType >= 10 || UIManager.playerThreeType ==  PorcupineType.RandomBot)
						{
						selectedIndex = (int)input.index;
						this.isBot = true;
					}
				else if(UIManager.playerThreeType != PorcupineType.None)
				{
					selectedIndex = (int)UIManager.playerThreeType;
				}
				else
				{
					selectedIndex = (int)input.index;
				}
				break;
				case InputIndex.Four:
					if((int)UIManager.playerFourType >= 10 || UIManager.playerFourType ==  PorcupineType.RandomBot)
						{
						selectedIndex = (int)input.index;
						this.isBot = true;
					}
				else if(UIManager.playerFourType != PorcupineType.None)
				{
					selectedIndex = (int)UIManager.playerFourType;
				}
				else
				{
					selectedIndex = (int)input.index;
				}
				break;
			}
		}
	
		// Even a restored character starts unconfirmed, so the player has to accept again; a bot
		// slot gets RandomBot further down.
		type = PorcupineType.None;
		TweenPosition tempPosition;
	
		for (int i = 0; i < porcupines.Length; i++)
		{							
			porcupines[i].transform.parent.gameObject.SetActive(i == selectedIndex);
			porcupines[i].transform.parent.localPosition = new Vector3(0, -85, -150);
			porcupines[i].SetBool("isSelected",false);
			materials[i].SetColor("_Color", new Color(1,1,1,(i==selectedIndex ? 1:0)));
			shadows[i].color = new Color(1,1,1,(i==selectedIndex ? 1:0));
			disabledSprites[i].alpha = (i==selectedIndex ? 1:0);
			if(i==4 || i== 5)
				blockedSprites[i-4].alpha = 0;
			// Destroying any leftover TweenPosition stops an unfinished slide from moving a
			// character after it has been recentred.
			tempPosition = porcupines[i].transform.parent.gameObject.GetComponent<TweenPosition>();
			
			Destroy(tempPosition);
		}
		if(selectedIndex==4 || selectedIndex== 5)
			blockedSprites[selectedIndex-4].alpha = 0;
		// A joined slot goes straight to choosing; an unjoined one shows only the join prompt that
		// matches whether the keyboard is free.
		if(input.isSet())
		{
			pressA.SetActive(false);
			pressAJ.SetActive(false);
			
			selectA.SetActive(!CustomInputManager.inputList[(int)input.index].isKeyboard);
			selectJ.SetActive(CustomInputManager.inputList[(int)input.index].isKeyboard);
			ready.SetActive(false);
			
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);
		}
		else
		{
			bool isKeyboardFree = true;
			
			for (int i = 0; i < CustomInputManager.inputList.Length; i++)
			{
				if (CustomInputManager.inputList[i].isSet && CustomInputManager.inputList[i].isKeyboard)
				{
					isKeyboardFree = false;
					break;
				}
			}
			
			pressA.SetActive(!isKeyboardFree);
			pressAJ.SetActive(isKeyboardFree);
			
			selectA.SetActive(false);
			selectJ.SetActive(false);
			ready.SetActive(false);
			
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
		}
		
		// Bot mode applies only while no player holds this slot's input.
		if (this.isBot && ! input.isSet())
		{
			porcupineContainer.SetActive(false);
			bot.SetActive(true);
			type = PorcupineType.RandomBot;

			bool isKeyboardFree = true;
			
			for (int i = 0; i < CustomInputManager.inputList.Length; i++)
			{
				if (CustomInputManager.inputList[i].isSet && CustomInputManager.inputList[i].isKeyboard)
				{
					isKeyboardFree = false;
					break;
				}
			}
			
			
			pressA.SetActive(!isKeyboardFree);
			pressAJ.SetActive(isKeyboardFree);
			
			selectA.SetActive(false);
			selectJ.SetActive(false);
			ready.SetActive(false);
			
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
		}
		else
		{
			porcupineContainer.SetActive(true);
			bot.SetActive(false);

		}
	}
}
