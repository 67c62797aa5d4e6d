/*
 * Drives the game-mode selection screen: a horizontal carousel of three modes and, for the two
 * multiplayer modes, a second option panel where vertical input picks a row and horizontal input
 * changes that row's value. Update does all the work each frame in a fixed order: it counts down a
 * pending deactivation, advances the alpha fades of the mode coming in and the mode going out, and
 * then, throttled by inputTimer, handles either carousel input or option input depending on
 * isOptionsActive. Chosen values are written into static fields on UIManager, and control is then
 * handed to MenuManager. activate must be called to show the screen; it calls resetGameModes,
 * which puts every widget, tween and index back into a known state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Start fetches this component from the same GameObject, so the attribute makes Unity add it
/// whenever the selector is added.
/// </summary>
[RequireComponent(typeof(CustomInputManager))]
public class GameModesSelector : MonoBehaviour
{
    /// <summary>
    /// These easing curves are given to the NGUI tweens. selectionAnimation drives the mode-name
    /// pop, arrowAnimation the arrow bounces, gameModeSelectCurve the incoming carousel slide, and
    /// the two Show curves the Arena and Last Man option panels sliding into place.
    /// </summary>
    public AnimationCurve selectionAnimation;
    public AnimationCurve arrowAnimation;
    public AnimationCurve gameModeSelectCurve;
    public AnimationCurve plateOptionsShowCurve;
    public AnimationCurve lastManPlateOptionsShowCurve;

    /// <summary>
    /// The title label and its shadow always receive the same text. playerNum shows the
    /// player-count line.
    /// </summary>
    public UILabel selectedGameMode;
    public UILabel selectedGameModeShadow;
    public UILabel playerNum;
    /// <summary>
    /// gameModes is indexed by carousel position: 0 Survival, 1 Arena, 2 Last Man Standing,
    /// matching the texts Update sets. The animators, the plates and the per-mode material and
    /// shadow arrays all use the same order.
    /// </summary>
    public GameObject[] gameModes;

    /// <summary>
    /// Each mode's materials and tk2d shadow sprites fade together. The materials are assets whose
    /// _Color alpha is written directly, so every renderer using one of them changes at once.
    /// </summary>
    public Animator[] gameModesAnimators;
    public Material[] survivalMats;
    public tk2dSprite[] survivalShadows;
    public Material[] arenaMats;
    public tk2dSprite[] arenaShadows;
    public Material[] deathmatchMats;
    public tk2dSprite[] deathmatchShadows;

    public UISprite leftArrow;
    public UISprite rightArrow;
    /// <summary>
    /// There is one NGUI panel per mode, faded along with its mode. Entries 1 and 2 are also slid
    /// upward to make room for their option panel.
    /// </summary>
    public UIPanel[] platesGameModes;

    /// <summary>
    /// Each option panel is hidden by a y-scale of 0. It opens by scaling back to 1 while sliding
    /// down.
    /// </summary>
    public UISprite arenaOptionsSprite;
    public UISprite lastManOptionsSprite;

    /// <summary>
    /// The Arena option rows are: row 0 picks the match time, row 1 the bot count. Each value label
    /// has a shadow at the same index, so each Option array and its Shadow array must be equally
    /// long. The arrow arrays hold one entry per row.
    /// </summary>
    public UILabel[] arenaTimeOption;
    public UILabel[] arenaTimeShadow;
    public UILabel[] arenaBotsOption;
    public UILabel[] arenaBotsShadow;
    public UISprite[] arenaOptionLeftArrow;
    public UISprite[] arenaOptionRightArrow;

    /// <summary>
    /// The Last Man rows are: 0 crowns, 1 helmets, 2 bots. They use the same label/shadow pairing
    /// and one left/right arrow pair per row.
    /// </summary>
    public UILabel[] lastManCrownsOption;
    public UILabel[] lastManCrownsShadow;
    public UILabel[] lastManHelmetsOption;
    public UILabel[] lastManHelmetsShadow;
    public UILabel[] lastManBotsOption;
    public UILabel[] lastManBotsShadow;
    public UISprite[] lastManOptionLeftArrow;
    public UISprite[] lastManOptionRightArrow;

    /// <summary>
    /// This holds the seconds left before the GameObject disables itself. While it is above zero,
    /// Update ignores all input. deactivate sets it.
    /// </summary>
    private float deactivateTimer = 0f;


    private CustomInputManager input;
    /// <summary>
    /// This is the number of alpha units per second for the mode fades: at 4, a full 0 to 1 fade
    /// takes 0.25 seconds.
    /// </summary>
    private float fadeVelocity = 4f;

    //input delay
    private float inputTimer;
    /// <summary>
    /// inputTimer blocks all input while it is positive. Each handled press sets it to inputDelay,
    /// so holding a direction repeats roughly every 0.25 seconds.
    /// </summary>
    private float inputDelay = 0.25f;

    //gamemode select animation
    private float gameMode_fadeInAlpha;
    /// <summary>
    /// These track the fade of the mode coming in and the mode going out. An index of -1 means no
    /// fade of that kind is running; the fade-in alpha rises toward 1 and the fade-out alpha falls
    /// toward 0.
    /// </summary>
    private float gameMode_fadeOutAlpha;
    private int gameMode_fadeInIndex = -1;
    private int gameMode_fadeOutIndex = -1;
    /// <summary>
    /// selectedIndex is the carousel position now shown. Navigation clamps it to
    /// 0..gameModes.Length-1 and never wraps.
    /// </summary>
    private int selectedIndex = 0;

    /// <summary>
    /// isOptionsActive switches Update between carousel input and option input. selectedMode stays
    /// GameMode.None while browsing and becomes the accepted mode once the options open.
    /// </summary>
    private bool isOptionsActive;

    //game mode status
    public GameMode selectedMode = GameMode.None;
    //arena option
    private int arenaSelectedOption;
    /// <summary>
    /// These are match lengths in seconds, indexed by arenaTimeIndex: 180, 300 and 420. The array
    /// needs at least as many entries as arenaTimeOption has labels.
    /// </summary>
    private float[] arenaGameTimeOptions = new float[]{3f * 60, 5f * 60, 7f * 60};
    /// <summary>
    /// Each index picks a label in its row's option array. The indices survive closing the option
    /// panel and are zeroed only by resetGameModes.
    /// </summary>
    private int arenaTimeIndex;
    private int arenaBotsIndex;

    //lastman options
    private int lastManSelectedOption;
    /// <summary>
    /// Crown targets are looked up by lastManCrownsIndex: index 1 publishes 5 to
    /// UIManager.lastManCrowns.
    /// </summary>
    private int[] lastManCrownsValues = new int[]{3, 5, 7};
    private int lastManCrownsIndex;
    private int lastManHelmetsIndex;
    private int lastManBotsIndex;

    /// <summary>
    /// Start caches the input component that Update reads every frame.
    /// </summary>
    void Start()
    {
        input = GetComponent<CustomInputManager>();
    }

    void Update()
    {
        // This counts down a pending deactivate. On the frame the timer reaches zero the object
        // disables itself, which also stops further Update calls.
        if(deactivateTimer > 0){
            deactivateTimer -= Time.deltaTime;
            if(deactivateTimer <= 0){
                // While the countdown runs, the input block further down is skipped because it
                // requires deactivateTimer <= 0.
                gameObject.SetActive(false);
            }
        }

        // This is the fade-in of the newly selected mode. Each frame alpha grows by deltaTime
        // times fadeVelocity and is written to that mode's materials, shadows and plate. At 60 fps
        // it rises about 0.067 per frame, reaching 1 after roughly 15 frames.
        if (gameMode_fadeInIndex >= 0 && gameMode_fadeInAlpha < 1)
        {
            gameMode_fadeInAlpha += Time.deltaTime * fadeVelocity;
			if (gameMode_fadeInIndex == 0) {
				for(int i = 0; i < survivalMats.Length; i++) {
                    survivalMats[i].SetColor("_Color", new Color(1, 1, 1, gameMode_fadeInAlpha));
                }
				for(int i = 0; i < survivalShadows.Length; i++) {
                    survivalShadows[i].color = new Color(1, 1, 1, gameMode_fadeInAlpha);
                }
			}
			else if (gameMode_fadeInIndex == 1) {
				for(int i = 0; i < arenaMats.Length; i++) {
                    arenaMats[i].SetColor("_Color", new Color(1, 1, 1, gameMode_fadeInAlpha));
                }
				for(int i = 0; i < arenaShadows.Length; i++) {
                    arenaShadows[i].color = new Color(1, 1, 1, gameMode_fadeInAlpha);
                }
			}
			else if (gameMode_fadeInIndex == 2) {
				for(int i = 0; i < deathmatchMats.Length; i++) {
                    deathmatchMats[i].SetColor("_Color", new Color(1, 1, 1, gameMode_fadeInAlpha));
                }
				for(int i = 0; i < deathmatchShadows.Length; i++) {
                    deathmatchShadows[i].color = new Color(1, 1, 1, gameMode_fadeInAlpha);
                }
			}
            // The last step can overshoot 1 slightly. The alpha < 1 test above then stops the fade
            // on later frames.
            platesGameModes[gameMode_fadeInIndex].alpha = gameMode_fadeInAlpha;
            // The animator trigger fires only on the single frame alpha first reaches 1, because
            // the whole branch is skipped once alpha is at least 1.
            if (gameMode_fadeInAlpha >= 1)
            {
                gameModesAnimators[gameMode_fadeInIndex].SetTrigger("inAnimation");
            }
        }
        // This mirrors the fade-in for the mode that was left: alpha falls to 0, and then that
        // mode's GameObject is deactivated.
        if (gameMode_fadeOutIndex >= 0 && gameMode_fadeOutAlpha > 0)
        {
            gameMode_fadeOutAlpha -= Time.deltaTime * fadeVelocity;
			if (gameMode_fadeOutIndex == 0) {
				for(int i = 0; i < survivalMats.Length; i++) {
                    survivalMats[i].SetColor("_Color", new Color(1, 1, 1, gameMode_fadeOutAlpha));
                }
				for(int i = 0; i < survivalShadows.Length; i++) {
                    survivalShadows[i].color = new Color(1, 1, 1, gameMode_fadeOutAlpha);
                }
			}
			else if (gameMode_fadeOutIndex == 1) {
				for(int i = 0; i < arenaMats.Length; i++) {
                    arenaMats[i].SetColor("_Color", new Color(1, 1, 1, gameMode_fadeOutAlpha));
                }
				for(int i = 0; i < arenaShadows.Length; i++) {
                    arenaShadows[i].color = new Color(1, 1, 1, gameMode_fadeOutAlpha);
                }
			}
			else if (gameMode_fadeOutIndex == 2) {
				for(int i = 0; i < deathmatchMats.Length; i++) {
                    deathmatchMats[i].SetColor("_Color", new Color(1, 1, 1, gameMode_fadeOutAlpha));
                }
				for(int i = 0; i < deathmatchShadows.Length; i++) {
                    deathmatchShadows[i].color = new Color(1, 1, 1, gameMode_fadeOutAlpha);
                }
			}
            platesGameModes[gameMode_fadeOutIndex].alpha = gameMode_fadeOutAlpha;
            if (gameMode_fadeOutAlpha <= 0)
            {
                // Deactivation happens once, because the branch stops running once alpha is no
                // longer above 0.
                gameModes[gameMode_fadeOutIndex].SetActive(false);
            }
        }

        // Input is read only while this screen is active, MenuManager has not locked input, and no
        // deactivation is pending.
        if (gameObject.activeInHierarchy && !MenuManager.Instance.lockInput && deactivateTimer <= 0) {
            float deltaTime = Time.deltaTime;
            
            // When inputTimer is positive, the final else only counts it down. The frame that
            // handles a press does not decrement it.
            if (inputTimer <= 0) {
                if (!isOptionsActive) {
                    // In both input modes, getDirection's x is used for left/right and its z for
                    // up/down.
                    Vector3 direction = input.getDirection();
                    if (inputTimer <= 0) {
                        //navigate
                        if (direction.x != 0) {
                            // Right moves to the next mode and left to the previous one. The index
                            // is clamped, not wrapped, so pressing right on the last mode leaves
                            // it unchanged and plays no animation.
                            inputTimer = inputDelay;
                            int oldSelectedIndex = selectedIndex;
                            if (direction.x > 0) {
                                selectedIndex++;
                                if (selectedIndex > gameModes.Length - 1) {
                                    selectedIndex = gameModes.Length - 1;
                                }
                            } else {
                                selectedIndex--;
                                if (selectedIndex < 0) {
                                    selectedIndex = 0;
                                }
                            }
                            // The arrows dim to 0.1569 at the ends of the carousel, the same value
                            // as the 40/255 used in resetGameModes. The right arrow's bright alpha
                            // is slightly higher than the left's.
                            leftArrow.alpha = selectedIndex > 0 ? 0.784f : 0.1569f;
                            rightArrow.alpha = selectedIndex < gameModes.Length - 1 ? 0.863f : 0.1569f;
                            // These texts must stay in step with the ones resetGameModes chooses
                            // for the same index.
                            switch (selectedIndex) {
								case 0:
                                    selectedGameMode.text = "Survival";
                                    selectedGameModeShadow.text = "Survival";
                                    playerNum.text = "singleplayer";
								break;
								case 1:
                                    selectedGameMode.text = "Arena";
                                    selectedGameModeShadow.text = "Arena";
                                    playerNum.text = "2-4 players";
								break;
								case 2:
                                    selectedGameMode.text = "Last Man Standing";
                                    selectedGameModeShadow.text = "Last Man Standing";
                                    playerNum.text = "2-4 players";
								break;
                            }
							
                            // Sound, slides and fades run only when the index actually moved.
                            if (oldSelectedIndex != selectedIndex) {
                                SoundManager.Instance.playMenuSelect();
                                TweenScale tweenScale = null;
                                TweenPosition tweenPosition = null;
                                // Moving right, the old mode slides off to x -300 in 0.07 s while
                                // the new one is activated and slides in from x 300 to the centre
                                // over 0.3 s; moving left mirrors the signs. The arrow on the
                                // pressed side pops from 0.7 to full scale only if its object is
                                // active.
                                if (direction.x > 0) {
                                    if (rightArrow.gameObject.activeInHierarchy) {
                                        tweenScale = TweenScale.Begin(rightArrow.gameObject, 0.3f, new Vector3(1, 1, 1));
                                        tweenScale.animationCurve = arrowAnimation;
                                        tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
                                    }
                                    tweenPosition = TweenPosition.Begin(gameModes[oldSelectedIndex].gameObject, 0.07f, new Vector3(-300, 0, -500));
                                    tweenPosition.from = new Vector3(0, 0, 0);
                                    // The new mode must be active before its tween starts, because
                                    // an earlier fade-out may have disabled it.
                                    gameModes[selectedIndex].gameObject.SetActive(true);
                                    tweenPosition = TweenPosition.Begin(gameModes[selectedIndex].gameObject, 0.3f, new Vector3(0, 0, -500));
                                    tweenPosition.animationCurve = gameModeSelectCurve;
                                    tweenPosition.from = new Vector3(300, 0, 0);
                                } else {
                                    if (leftArrow.gameObject.activeInHierarchy) {
                                        tweenScale = TweenScale.Begin(leftArrow.gameObject, 0.3f, new Vector3(1, 1, 1));
                                        tweenScale.animationCurve = arrowAnimation;
                                        tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
                                    }
                                    tweenPosition = TweenPosition.Begin(gameModes[oldSelectedIndex].gameObject, 0.07f, new Vector3(300, 0, -500));
                                    tweenPosition.from = new Vector3(0, 0, 0);
                                    gameModes[selectedIndex].gameObject.SetActive(true);
                                    tweenPosition = TweenPosition.Begin(gameModes[selectedIndex].gameObject, 0.3f, new Vector3(0, 0, -500));
                                    tweenPosition.animationCurve = gameModeSelectCurve;
                                    tweenPosition.from = new Vector3(-300, 0, 0);
                                }

                                // A fade-out still in progress is abandoned here because its index
                                // is about to be overwritten. Its materials are snapped to alpha 0
                                // so they do not stay stuck at a partial alpha.
                                if(gameMode_fadeOutIndex >= 0){
									switch(gameMode_fadeOutIndex) {
										case 0:
											for(int i = 0; i < survivalMats.Length; i++) {
                                            	survivalMats[i].SetColor("_Color", new Color(1, 1, 1, 0));
                                            }
										break;
										case 1:
											for(int i = 0; i < arenaMats.Length; i++) {
                                            	arenaMats[i].SetColor("_Color", new Color(1, 1, 1, 0));
                                            }
										break;
										case 2:
										for(int i = 0; i < deathmatchMats.Length; i++) {
                                            	deathmatchMats[i].SetColor("_Color", new Color(1, 1, 1, 0));
                                            }
										break;
									}
                                }
                                // This starts a fade-out of the mode just left from full alpha;
                                // the lines below start a fade-in of the new mode from 0. Update
                                // advances both on the following frames.
                                gameMode_fadeOutIndex = oldSelectedIndex;
                                gameMode_fadeOutAlpha = 1;

                                //gamemode name
                                tweenScale = TweenScale.Begin(selectedGameMode.gameObject, 0.3f, new Vector3(1, 1, 1));
                                // The title pops from 0.7 to full scale with the selection curve.
                                tweenScale.animationCurve = selectionAnimation;
                                tweenScale.from = new Vector3(0.7f, 0.7f, 1f);

                                // The fade-in target must be set after the fade-out bookkeeping,
                                // because both fades index the same per-mode arrays.
                                gameMode_fadeInIndex = selectedIndex;
                                gameMode_fadeInAlpha = 0;
                            }
                        }
                        if (input.isCancelDown()) {
                            // Cancel on the carousel leaves this screen for the intro through
                            // MenuManager.
                            MenuManager.Instance.activateIntro();
                        } else if (input.isAcceptDown()) {
                            // Accept converts the carousel index straight to GameMode, so the
                            // order of gameModes must match the enum's numbering. The choice is
                            // also published to UIManager.mode, which activate later reads back.
                            inputTimer = inputDelay;
                            selectedMode = (GameMode)selectedIndex;
							UIManager.mode = selectedMode;
                            SoundManager.Instance.playMenuButtonA();
							// Singleplayer leaves at once. The other modes open their option
							// panel: the carousel arrows shrink to zero, the mode's plate moves
							// up, and the option sprite grows from a flat y-scale while sliding
							// down.
							if (selectedMode == GameMode.Singleplayer) {
								MenuManager.Instance.NavigateSinglePlayerSelection();
							} else {
								// Setting this flag sends the next input frame to the options
								// branch instead of the carousel.
								isOptionsActive = true;
                                TweenScale t = TweenScale.Begin(leftArrow.gameObject, 0.1f, new Vector3(0, 0, 0));
                                t.from = new Vector3(0.7f, 0.7f, 1f);
                                t = TweenScale.Begin(rightArrow.gameObject, 0.1f, new Vector3(0, 0, 0));
                                t.from = new Vector3(0.7f, 0.7f, 1f);
								// Any accepted mode other than Arena takes the Last Man layout and
								// positions.
								if (selectedMode == GameMode.Arena) {
                                    TweenPosition tweenPosition = TweenPosition.Begin(platesGameModes[selectedIndex].gameObject, 0.3f, new Vector3(32f, 100f, 0));
                                    t = TweenScale.Begin(arenaOptionsSprite.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
                                    t.from = new Vector3(1f, 0f, 1f);
                                    tweenPosition = TweenPosition.Begin(arenaOptionsSprite.gameObject, 0.5f, new Vector3(1.4f, -110f, 0));
                                    tweenPosition.from = new Vector3(1.4f, 15f, 0);
                                    tweenPosition.animationCurve = plateOptionsShowCurve;
								} else {
                                    TweenPosition tweenPosition = TweenPosition.Begin(platesGameModes[selectedIndex].gameObject, 0.3f, new Vector3(32f, 130f, 0));
                                    t = TweenScale.Begin(lastManOptionsSprite.gameObject, 0.3f, new Vector3(1f, 1f, 1f));
                                    t.from = new Vector3(1f, 0f, 1f);
                                    tweenPosition = TweenPosition.Begin(lastManOptionsSprite.gameObject, 0.5f, new Vector3(1f, -215f, 0));
                                    tweenPosition.from = new Vector3(1f, 90, 0);
                                    tweenPosition.animationCurve = lastManPlateOptionsShowCurve;
								}
							}
                        }
                    }
                } else {
					// This is options input for Arena. Vertical input picks the row and horizontal
					// input changes the focused row's value; both can be handled in the same
					// frame.
					if (selectedMode == GameMode.Arena) {
						//navigate options
						Vector3 direction = input.getDirection();
						// Up (positive z) moves toward row 0 and down toward row 1, clamped to the
						// two rows.
						if (direction.z != 0) {
							inputTimer = inputDelay;
							SoundManager.Instance.playMenuSelect();
							int oldArenaSelectedOption = arenaSelectedOption;
							if (direction.z > 0) {
								arenaSelectedOption--;
								if (arenaSelectedOption < 0) {
									arenaSelectedOption = 0;
								}
							} else {
								arenaSelectedOption++;
								if (arenaSelectedOption > 1) {
									arenaSelectedOption = 1;
								}
							}
							// This refocuses the rows: every other row's arrows dim to 0.494 and
							// shrink to 0.7, while the selected row's arrows grow back to full
							// size.
							if (arenaSelectedOption != oldArenaSelectedOption) {
								SoundManager.Instance.playMenuSelect();
                                
								TweenScale fadeArrows;
								for (int i = 0; i < arenaOptionLeftArrow.Length; i++) {
									if (i != arenaSelectedOption) {
                                        arenaOptionLeftArrow[i].alpha = 0.494f;
										arenaOptionRightArrow[i].alpha = 0.494f;

										fadeArrows = TweenScale.Begin(arenaOptionLeftArrow[i].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1));
										fadeArrows.from = new Vector3(1f, 1f, 1f);
										fadeArrows = TweenScale.Begin(arenaOptionRightArrow[i].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1));
										fadeArrows.from = new Vector3(1f, 1f, 1f);
									} else {
										fadeArrows = TweenScale.Begin(arenaOptionLeftArrow[i].gameObject, 0.15f, new Vector3(1, 1, 1));
										fadeArrows.from = new Vector3(0.7f, 0.7f, 1f);
										fadeArrows = TweenScale.Begin(arenaOptionRightArrow[i].gameObject, 0.15f, new Vector3(1, 1, 1));
										fadeArrows.from = new Vector3(0.7f, 0.7f, 1f);
									}
								}
								// The selected row's arrows then brighten only where a further
								// value exists in that direction. The value labels are rescaled so
								// the focused row reads at full size and the other at 0.7. Labels
								// that are not current are snapped straight to scale; only the
								// current label is tweened.
								switch(arenaSelectedOption) {
									case 0:
										arenaOptionLeftArrow[0].alpha = arenaTimeIndex > 0 ? 1f : 0.494f;
                                        arenaOptionRightArrow[0].alpha = arenaTimeIndex < arenaTimeOption.Length - 1 ? 1f : 0.494f;
										for(int i = 0; i < arenaTimeOption.Length; i++) {
											if (i != arenaTimeIndex) {
												arenaTimeOption[i].transform.localScale = new Vector3(1f, 1f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(arenaTimeOption[arenaTimeIndex].gameObject, 0.15f, new Vector3(1, 1, 1));
										fadeArrows.from = new Vector3(0.7f, 0.7f, 1);
										
										for(int i = 0; i < arenaBotsOption.Length; i++) {
											if (i != arenaBotsIndex) {
												arenaBotsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(arenaBotsOption[arenaBotsIndex].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1f));
										fadeArrows.from = new Vector3(1, 1, 1);
									break;
									case 1:
										arenaOptionLeftArrow[1].alpha = arenaBotsIndex > 0 ? 1f : 0.494f;
                                        arenaOptionRightArrow[1].alpha = arenaBotsIndex < arenaBotsOption.Length - 1 ? 1f : 0.494f;

										for(int i = 0; i < arenaTimeOption.Length; i++) {
											if (i != arenaTimeIndex) {
												arenaTimeOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(arenaTimeOption[arenaTimeIndex].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 0.7f));
										fadeArrows.from = new Vector3(1, 1, 1);

										for(int i = 0; i < arenaBotsOption.Length; i++) {
											if (i != arenaBotsIndex) {
												arenaBotsOption[i].transform.localScale = new Vector3(1f, 1f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(arenaBotsOption[arenaBotsIndex].gameObject, 0.15f, new Vector3(1f, 1f, 1f));
										fadeArrows.from = new Vector3(0.7f, 0.7f, 1);
										break;
								}
							}
						}

						if (direction.x != 0) {
							inputTimer = inputDelay;
							// Horizontal input changes whichever row has focus: row 0 changes the
							// match time, any other row the bot count.
							if (arenaSelectedOption == 0) {
								//arena time options
								int oldArenaTimeIndex = arenaTimeIndex;
								if (direction.x > 0) {
									arenaTimeIndex++;
									if (arenaTimeIndex > arenaTimeOption.Length - 1) {
										arenaTimeIndex = arenaTimeOption.Length - 1;
									}
								} else {
									arenaTimeIndex--;
									if (arenaTimeIndex < 0) {
										arenaTimeIndex = 0;
									}
								}
								if (arenaTimeIndex != oldArenaTimeIndex) {
									// Only a real change is published: moving from index 0 to 1
									// sets UIManager.arenaGameTime to 300. A value that was never
									// changed is written on accept instead.
									UIManager.arenaGameTime = arenaGameTimeOptions[arenaTimeIndex];
									SoundManager.Instance.playMenuSelect();

									arenaOptionLeftArrow[0].alpha = arenaTimeIndex > 0 ? 1f : 0.494f;
                                    arenaOptionRightArrow[0].alpha = arenaTimeIndex < arenaTimeOption.Length - 1 ? 1f : 0.494f;
                                    TweenScale tweenScale = null;
                                    TweenPosition tweenPosition = null;
                                    
									// The outgoing label slides from the centre (0,-45) to x -130
									// and the incoming one from x 130 to the centre, both over
									// 0.15 s. The other direction swaps the signs.
									if (direction.x > 0) {
										if (arenaOptionRightArrow[0].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(arenaOptionRightArrow[0].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(arenaTimeOption[oldArenaTimeIndex].gameObject, 0.15f, new Vector3(-130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);

										tweenPosition = TweenPosition.Begin(arenaTimeOption[arenaTimeIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(130f, -45, 0);
									} else {
										if (arenaOptionLeftArrow[0].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(arenaOptionLeftArrow[0].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(arenaTimeOption[oldArenaTimeIndex].gameObject, 0.15f, new Vector3(130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);
										
										tweenPosition = TweenPosition.Begin(arenaTimeOption[arenaTimeIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(-130f, -45, 0);
									}

                                    // The outgoing label and its shadow fade from 1 to 0 and are
                                    // then disabled. The incoming pair is activated and fades from
                                    // 0 to 1.
                                    StartCoroutine(fadeNGUISprites(1, 1, 0, true, new UIWidget[]{arenaTimeOption[oldArenaTimeIndex], arenaTimeShadow[oldArenaTimeIndex]}));
                                    StartCoroutine(fadeNGUISprites(1, 0, 1, false, new UIWidget[]{arenaTimeOption[arenaTimeIndex], arenaTimeShadow[arenaTimeIndex]}));
								}
							} else {
								//arena bots option
								int oldArenaBotsIndex = arenaBotsIndex;
								if (direction.x > 0) {
									arenaBotsIndex++;
									if (arenaBotsIndex > arenaBotsOption.Length - 1) {
										arenaBotsIndex = arenaBotsOption.Length - 1;
									}
								} else {
									arenaBotsIndex--;
									if (arenaBotsIndex < 0) {
										arenaBotsIndex = 0;
									}
								}
								if (arenaBotsIndex != oldArenaBotsIndex) {
									// The bot count is the index itself, so the labels in
									// arenaBotsOption must be ordered from zero bots upward.
									UIManager.numberBots = arenaBotsIndex;
									SoundManager.Instance.playMenuSelect();

									arenaOptionLeftArrow[1].alpha = arenaBotsIndex > 0 ? 1f : 0.494f;
                                    arenaOptionRightArrow[1].alpha = arenaBotsIndex < arenaBotsOption.Length - 1 ? 1f : 0.494f;
                                    TweenScale tweenScale = null;
                                    TweenPosition tweenPosition = null;
                                    
									if (direction.x > 0) {
										if (arenaOptionRightArrow[1].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(arenaOptionRightArrow[1].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(arenaBotsOption[oldArenaBotsIndex].gameObject, 0.15f, new Vector3(-130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);

										tweenPosition = TweenPosition.Begin(arenaBotsOption[arenaBotsIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(130f, -45, 0);
									} else {
										if (arenaOptionLeftArrow[1].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(arenaOptionLeftArrow[1].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(arenaBotsOption[oldArenaBotsIndex].gameObject, 0.15f, new Vector3(130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);
										
										tweenPosition = TweenPosition.Begin(arenaBotsOption[arenaBotsIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(-130f, -45, 0);
									}

                                    StartCoroutine(fadeNGUISprites(1, 1, 0, true, new UIWidget[]{arenaBotsOption[oldArenaBotsIndex], arenaBotsShadow[oldArenaBotsIndex]}));
                                    StartCoroutine(fadeNGUISprites(1, 0, 1, false, new UIWidget[]{arenaBotsOption[arenaBotsIndex], arenaBotsShadow[arenaBotsIndex]}));
								}
							}
						}
					} else if (selectedMode == GameMode.Deathmatch) {
						//navigate options
						Vector3 direction = input.getDirection();
						// Last Man options follow the Arena pattern with three rows. Up moves
						// toward row 0, and down is clamped at row 2.
						if (direction.z != 0) {
							inputTimer = inputDelay;
							SoundManager.Instance.playMenuSelect();
							int oldLastManSelectedOption = lastManSelectedOption;
							if (direction.z > 0) {
								lastManSelectedOption--;
								if (lastManSelectedOption < 0) {
									lastManSelectedOption = 0;
								}
							} else {
								lastManSelectedOption++;
								if (lastManSelectedOption > 2) {
									lastManSelectedOption = 2;
								}
							}
							if (lastManSelectedOption != oldLastManSelectedOption) {
								SoundManager.Instance.playMenuSelect();
                                
								TweenScale fadeArrows;
								// The rows are refocused as for Arena, but these tweens set no
								// from value, unlike the Arena ones.
								for (int i = 0; i < lastManOptionLeftArrow.Length; i++) {
									if (i != lastManSelectedOption) {
                                        lastManOptionLeftArrow[i].alpha = 0.494f;
										lastManOptionRightArrow[i].alpha = 0.494f;

										fadeArrows = TweenScale.Begin(lastManOptionLeftArrow[i].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1));
										fadeArrows = TweenScale.Begin(lastManOptionRightArrow[i].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1));
									} else {
										fadeArrows = TweenScale.Begin(lastManOptionLeftArrow[i].gameObject, 0.15f, new Vector3(1, 1, 1));
										fadeArrows = TweenScale.Begin(lastManOptionRightArrow[i].gameObject, 0.15f, new Vector3(1, 1, 1));
									}
								}
								// For the value labels, the focused row's current label tweens to
								// full size and every other row's current label to 0.7.
								switch(lastManSelectedOption) {
									case 0:
										lastManOptionLeftArrow[0].alpha = lastManCrownsIndex > 0 ? 1f : 0.494f;
                                        lastManOptionRightArrow[0].alpha = lastManCrownsIndex < lastManCrownsOption.Length - 1 ? 1f : 0.494f;
										for(int i = 0; i < lastManCrownsOption.Length; i++) {
											if (i != lastManCrownsIndex) {
												lastManCrownsOption[i].transform.localScale = new Vector3(1f, 1f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManCrownsOption[lastManCrownsIndex].gameObject, 0.15f, new Vector3(1, 1, 1));
										
										for(int i = 0; i < lastManHelmetsOption.Length; i++) {
											if (i != lastManHelmetsIndex) {
												lastManHelmetsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManHelmetsOption[lastManHelmetsIndex].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1f));

										for(int i = 0; i < lastManBotsOption.Length; i++) {
											if (i != lastManBotsIndex) {
												lastManBotsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManBotsOption[lastManBotsIndex].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1f));
									break;
									case 1:
										lastManOptionLeftArrow[1].alpha = lastManHelmetsIndex > 0 ? 1f : 0.494f;
                                        lastManOptionRightArrow[1].alpha = lastManHelmetsIndex < lastManHelmetsOption.Length - 1 ? 1f : 0.494f;

										for(int i = 0; i < lastManCrownsOption.Length; i++) {
											if (i != lastManCrownsIndex) {
												lastManCrownsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManCrownsOption[lastManCrownsIndex].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1f));

										for(int i = 0; i < lastManHelmetsOption.Length; i++) {
											if (i != lastManHelmetsIndex) {
												lastManHelmetsOption[i].transform.localScale = new Vector3(1f, 1f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManHelmetsOption[lastManHelmetsIndex].gameObject, 0.15f, new Vector3(1f, 1f, 1f));
										
										for(int i = 0; i < lastManBotsOption.Length; i++) {
											if (i != lastManBotsIndex) {
												lastManBotsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManBotsOption[lastManBotsIndex].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1f));
									break;
									case 2:
										lastManOptionLeftArrow[2].alpha = lastManBotsIndex > 0 ? 1f : 0.494f;
                                        lastManOptionRightArrow[2].alpha = lastManBotsIndex < lastManBotsOption.Length - 1 ? 1f : 0.494f;

										for(int i = 0; i < lastManCrownsOption.Length; i++) {
											if (i != lastManCrownsIndex) {
												lastManCrownsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManCrownsOption[lastManCrownsIndex].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1));

										for(int i = 0; i < lastManHelmetsOption.Length; i++) {
											if (i != lastManHelmetsIndex) {
												lastManHelmetsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManHelmetsOption[lastManHelmetsIndex].gameObject, 0.15f, new Vector3(0.7f, 0.7f, 1f));
										
										for(int i = 0; i < lastManBotsOption.Length; i++) {
											if (i != lastManBotsIndex) {
												lastManBotsOption[i].transform.localScale = new Vector3(1f, 1f, 1f);
											}
										}
										fadeArrows = TweenScale.Begin(lastManBotsOption[lastManBotsIndex].gameObject, 0.15f, new Vector3(1f, 1f, 1f));
									break;
								}
							}
						}

						if (direction.x != 0) {
							inputTimer = inputDelay;
							// Row 0 changes crowns, row 1 helmets, and any other row bots.
							if (lastManSelectedOption == 0) {
								//lastman CrownsOption options
								int oldlastManCrownsIndex = lastManCrownsIndex;
								if (direction.x > 0) {
									lastManCrownsIndex++;
									if (lastManCrownsIndex > lastManCrownsOption.Length - 1) {
										lastManCrownsIndex = lastManCrownsOption.Length - 1;
									}
								} else {
									lastManCrownsIndex--;
									if (lastManCrownsIndex < 0) {
										lastManCrownsIndex = 0;
									}
								}
								if (lastManCrownsIndex != oldlastManCrownsIndex) {
									// The crown index maps through lastManCrownsValues: index 2
									// publishes 7.
									UIManager.lastManCrowns = lastManCrownsValues[lastManCrownsIndex];
									SoundManager.Instance.playMenuSelect();

									lastManOptionLeftArrow[0].alpha = lastManCrownsIndex > 0 ? 1f : 0.494f;
                                    lastManOptionRightArrow[0].alpha = lastManCrownsIndex < lastManCrownsOption.Length - 1 ? 1f : 0.494f;
                                    TweenScale tweenScale = null;
                                    TweenPosition tweenPosition = null;
                                    
									if (direction.x > 0) {
										if (lastManOptionRightArrow[0].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(lastManOptionRightArrow[0].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(lastManCrownsOption[oldlastManCrownsIndex].gameObject, 0.15f, new Vector3(-130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);

										tweenPosition = TweenPosition.Begin(lastManCrownsOption[lastManCrownsIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(130f, -45, 0);
									} else {
										if (lastManOptionLeftArrow[0].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(lastManOptionLeftArrow[0].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(lastManCrownsOption[oldlastManCrownsIndex].gameObject, 0.15f, new Vector3(130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);
										
										tweenPosition = TweenPosition.Begin(lastManCrownsOption[lastManCrownsIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(-130f, -45, 0);
									}

                                    StartCoroutine(fadeNGUISprites(1, 1, 0, true, new UIWidget[]{lastManCrownsOption[oldlastManCrownsIndex], lastManCrownsShadow[oldlastManCrownsIndex]}));
                                    StartCoroutine(fadeNGUISprites(1, 0, 1, false, new UIWidget[]{lastManCrownsOption[lastManCrownsIndex], lastManCrownsShadow[lastManCrownsIndex]}));
								}
							} else if (lastManSelectedOption == 1) {
								//lastman lastManHelmetsOption options
								int oldlastManHelmetsIndex = lastManHelmetsIndex;
								if (direction.x > 0) {
									lastManHelmetsIndex++;
									if (lastManHelmetsIndex > lastManHelmetsOption.Length - 1) {
										lastManHelmetsIndex = lastManHelmetsOption.Length - 1;
									}
								} else {
									lastManHelmetsIndex--;
									if (lastManHelmetsIndex < 0) {
										lastManHelmetsIndex = 0;
									}
								}
								if (lastManHelmetsIndex != oldlastManHelmetsIndex) {
									// Helmets act as a switch: index 0 publishes false and any
									// higher index publishes true.
									UIManager.lastManHelmets = lastManHelmetsIndex == 0 ? false : true;
									SoundManager.Instance.playMenuSelect();

									lastManOptionLeftArrow[1].alpha = lastManHelmetsIndex > 0 ? 1f : 0.494f;
                                    lastManOptionRightArrow[1].alpha = lastManHelmetsIndex < lastManHelmetsOption.Length - 1 ? 1f : 0.494f;
                                    TweenScale tweenScale = null;
                                    TweenPosition tweenPosition = null;
                                    
									if (direction.x > 0) {
										if (lastManOptionRightArrow[1].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(lastManOptionRightArrow[1].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(lastManHelmetsOption[oldlastManHelmetsIndex].gameObject, 0.15f, new Vector3(-130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);

										tweenPosition = TweenPosition.Begin(lastManHelmetsOption[lastManHelmetsIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(130f, -45, 0);
									} else {
										if (lastManOptionLeftArrow[1].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(lastManOptionLeftArrow[1].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(lastManHelmetsOption[oldlastManHelmetsIndex].gameObject, 0.15f, new Vector3(130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);
										
										tweenPosition = TweenPosition.Begin(lastManHelmetsOption[lastManHelmetsIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(-130f, -45, 0);
									}

                                    StartCoroutine(fadeNGUISprites(1, 1, 0, true, new UIWidget[]{lastManHelmetsOption[oldlastManHelmetsIndex], lastManHelmetsShadow[oldlastManHelmetsIndex]}));
                                    StartCoroutine(fadeNGUISprites(1, 0, 1, false, new UIWidget[]{lastManHelmetsOption[lastManHelmetsIndex], lastManHelmetsShadow[lastManHelmetsIndex]}));
								}
							} else {
								//lastman lastManBotsOption option
								int oldlastManBotsIndex = lastManBotsIndex;
								if (direction.x > 0) {
									lastManBotsIndex++;
									if (lastManBotsIndex > lastManBotsOption.Length - 1) {
										lastManBotsIndex = lastManBotsOption.Length - 1;
									}
								} else {
									lastManBotsIndex--;
									if (lastManBotsIndex < 0) {
										lastManBotsIndex = 0;
									}
								}
								if (lastManBotsIndex != oldlastManBotsIndex) {
									// Both option panels write the same UIManager.numberBots
									// field. The accept handler writes it again for the mode being
									// started.
									UIManager.numberBots = lastManBotsIndex;
									SoundManager.Instance.playMenuSelect();

									lastManOptionLeftArrow[2].alpha = lastManBotsIndex > 0 ? 1f : 0.494f;
                                    lastManOptionRightArrow[2].alpha = lastManBotsIndex < lastManBotsOption.Length - 1 ? 1f : 0.494f;
                                    TweenScale tweenScale = null;
                                    TweenPosition tweenPosition = null;
                                    
									if (direction.x > 0) {
										if (lastManOptionRightArrow[2].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(lastManOptionRightArrow[2].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(lastManBotsOption[oldlastManBotsIndex].gameObject, 0.15f, new Vector3(-130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);

										tweenPosition = TweenPosition.Begin(lastManBotsOption[lastManBotsIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(130f, -45, 0);
									} else {
										if (lastManOptionLeftArrow[2].gameObject.activeInHierarchy) {
											tweenScale = TweenScale.Begin(lastManOptionLeftArrow[2].gameObject, 0.3f, new Vector3(1, 1, 1));
											tweenScale.animationCurve = arrowAnimation;
											tweenScale.from = new Vector3(0.7f, 0.7f, 1f);
										}

										tweenPosition = TweenPosition.Begin(lastManBotsOption[oldlastManBotsIndex].gameObject, 0.15f, new Vector3(130f, -45, 0));
										tweenPosition.from = new Vector3(0, -45, 0);
										
										tweenPosition = TweenPosition.Begin(lastManBotsOption[lastManBotsIndex].gameObject, 0.15f, new Vector3(0, -45, 0));
										tweenPosition.from = new Vector3(-130f, -45, 0);
									}

                                    StartCoroutine(fadeNGUISprites(1, 1, 0, true, new UIWidget[]{lastManBotsOption[oldlastManBotsIndex], lastManBotsShadow[oldlastManBotsIndex]}));
                                    StartCoroutine(fadeNGUISprites(1, 0, 1, false, new UIWidget[]{lastManBotsOption[lastManBotsIndex], lastManBotsShadow[lastManBotsIndex]}));
								}
							}
						}
					}
                    // Cancel in the options closes the panel: the carousel arrows grow back, the
                    // plate and option sprite slide back, and the sprite collapses to zero height.
                    // The option indices are kept, so reopening the panel shows the earlier
                    // choices.
                    if (input.isCancelDown()) {
                        inputTimer = inputDelay;
                        SoundManager.Instance.playMenuButtonBack();
                        TweenScale t = TweenScale.Begin(leftArrow.gameObject, 0.1f, new Vector3(1, 1, 1));
                        t.from = new Vector3(0, 0, 0);
                        t = TweenScale.Begin(rightArrow.gameObject, 0.1f, new Vector3(1, 1, 1));
                        t.from = new Vector3(0, 0, 0);
						if (selectedMode == GameMode.Arena) {
                            TweenPosition tweenPosition = TweenPosition.Begin(platesGameModes[selectedIndex].gameObject, 0.2f, new Vector3(32f, -100f, 0));
                            tweenPosition.from = new Vector3(32f, 30f, 0);
                            tweenPosition = TweenPosition.Begin(arenaOptionsSprite.gameObject, 0.2f, new Vector3(1.4f, 15f, 0));
                            tweenPosition.from = new Vector3(1.4f, -108f, 0);
                            t = TweenScale.Begin(arenaOptionsSprite.gameObject, 0.2f, new Vector3(1f, 0f, 1f));
                            t.from = new Vector3(1f, 1f, 1f);
						} else {
                            TweenPosition tweenPosition = TweenPosition.Begin(platesGameModes[selectedIndex].gameObject, 0.2f, new Vector3(32f, -140f, 0));
                            tweenPosition = TweenPosition.Begin(lastManOptionsSprite.gameObject, 0.2f, new Vector3(1.1f, 90f, 0));
                            tweenPosition.from = new Vector3(1f, -215f, 0);
                            t = TweenScale.Begin(lastManOptionsSprite.gameObject, 0.2f, new Vector3(1f, 0f, 1f));
                            t.from = new Vector3(1f, 1f, 1f);
						}
                        // This returns to carousel input. UIManager.mode keeps the value set on
                        // accept.
                        selectedMode = GameMode.None;
                        isOptionsActive = false;

                        // Every mode's position is set back to the carousel centre (0,0,-500).
                        for (int i = 0; i < gameModes.Length; ++i) {
                            gameModes[i].transform.localPosition = new Vector3(0, 0, -500);
                        }
                    } else if (input.isAcceptDown()) {
						// In demo builds only the first time value (Arena), or the first crown and
						// helmet values (Last Man), may start a match; bots are unrestricted. Any
						// other combination plays the wrong sound and stays on the panel.
						if (UIManager.isDemo) {
							bool canStart = false;
							// The values are written again here because the option code publishes
							// only on change. A value left at its default index would otherwise
							// never reach UIManager.
							if (selectedMode == GameMode.Deathmatch && lastManCrownsIndex == 0 && lastManHelmetsIndex == 0) {
								UIManager.lastManCrowns = lastManCrownsValues[lastManCrownsIndex];
								UIManager.lastManHelmets = lastManHelmetsIndex == 0 ? false : true;
								UIManager.numberBots = lastManBotsIndex;
								canStart = true;
							} else if (selectedMode == GameMode.Arena && arenaTimeIndex == 0) {
								UIManager.arenaGameTime = arenaGameTimeOptions[arenaTimeIndex];
								UIManager.numberBots = arenaBotsIndex;
								canStart = true;
							} else {
								SoundManager.Instance.playMenuWrong();
							}
							
							// Starting a match fades out the current mode and hands control to
							// MenuManager's multiplayer selection.
							if(canStart) {
								inputTimer = inputDelay;
								gameMode_fadeOutIndex = selectedIndex;
								gameMode_fadeOutAlpha = 1;
								SoundManager.Instance.playMenuButtonA();
								MenuManager.Instance.NavigateMultiplayerSelection(true);
							}
						} else {
                        	// Outside demo builds, any combination is accepted, and all of the
                        	// mode's values are published the same way before handing off.
                        	inputTimer = inputDelay;
							//select crowns
							if (selectedMode == GameMode.Deathmatch) {
								UIManager.lastManCrowns = lastManCrownsValues[lastManCrownsIndex];
								UIManager.lastManHelmets = lastManHelmetsIndex == 0 ? false : true;
								UIManager.numberBots = lastManBotsIndex;
							} else if (selectedMode == GameMode.Arena) {
								UIManager.arenaGameTime = arenaGameTimeOptions[arenaTimeIndex];
								UIManager.numberBots = arenaBotsIndex;
							}
							
							gameMode_fadeOutIndex = selectedIndex;
							gameMode_fadeOutAlpha = 1;
							SoundManager.Instance.playMenuButtonA();
							MenuManager.Instance.NavigateMultiplayerSelection(true);
						}
                    }
                }
            } else {
                // Input stays blocked until the summed frame times exceed the delay that was set.
                inputTimer -= deltaTime;
            }
        }
    }
    
    /// <summary>
    /// Shows the screen and rebuilds its state around the mode last accepted. Input is held off by
    /// MenuManager's transition delay, and both fades are cleared so no earlier fade keeps writing
    /// alphas.
    /// </summary>
    public void activate() {
        gameObject.SetActive(true);
		inputTimer = MenuManager.screenTranstionInputDelay;

        gameMode_fadeInIndex = -1;
        gameMode_fadeOutIndex = -1;
        gameMode_fadeInAlpha = 0;
        gameMode_fadeOutAlpha = 0;
		// UIManager.mode is cast back to an index, so the carousel opens on the mode chosen last
		// time.
		resetGameModes((int) UIManager.mode);
    }
    
    /// <summary>
    /// Deactivation is delayed by 0.5 s. Update ignores input meanwhile and disables the GameObject
    /// when the timer runs out.
    /// </summary>
    public void deactivate() {
        deactivateTimer = 0.5f;
    }
    
    /// <summary>
    /// Resets the screen with the carousel on its first entry.
    /// </summary>
    private void resetGameModes() {
        resetGameModes(0);
    }
    
    /// <summary>
    /// Puts the whole screen into a fixed state with the carousel on index. It clears the mode
    /// choice, restores the labels and arrows, shows only the chosen mode at full alpha, removes
    /// leftover tweens, closes both option panels, and sets every option back to its first value
    /// with row 0 focused.
    /// </summary>
    private void resetGameModes(int index) {
        // A negative index, such as a cast of a mode below zero, is clamped to 0 before it is used
        // to index the arrays.
        if (index < 0) { index = 0; }
        selectedMode = GameMode.None;
        isOptionsActive = false;
        // These are the same texts the carousel uses: 1 gives Arena, 2 gives Last Man Standing,
        // and anything else Survival.
        selectedGameMode.text = index == 1 ? "Arena" : index == 2 ? "Last Man Standing" : "Survival";
        selectedGameModeShadow.text = selectedGameMode.text;
        playerNum.text = index == 0 ? "singleplayer" : "2-4 players";
        
        selectedIndex = index;
        // Leftover NGUI tween components are destroyed so they stop driving scale or position, and
        // then the values are set by hand.
        TweenScale tweenScale = leftArrow.GetComponent<TweenScale>();
        Destroy(tweenScale);
        tweenScale = rightArrow.GetComponent<TweenScale>();
        Destroy(tweenScale);
        leftArrow.transform.localScale = new Vector3(1, 1, 1);
        rightArrow.transform.localScale = new Vector3(1, 1, 1);
        // 40/255 is about 0.1569, the dimmed value used during navigation.
        leftArrow.alpha = selectedIndex > 0 ? 0.784f : 40/255f;
        rightArrow.alpha = selectedIndex < gameModes.Length - 1 ? 0.863f : 40f/255f;

        TweenPosition tweenPosition;
        for (int i = 0; i < gameModes.Length; i++)
        {
            tweenPosition = gameModes[i].GetComponent<TweenPosition>();
            Destroy(tweenPosition);
            gameModes[i].transform.localPosition = new Vector3(0, 0, -500);
            // Only the chosen mode stays active. The others wait for navigation to activate them.
            gameModes[i].gameObject.SetActive(i == selectedIndex);
        }
        // Materials and shadows get alpha 1 for the chosen mode and 0 for the rest, matching the
        // end state of a completed fade.
        for(int i = 0; i < survivalMats.Length; i++) {
            survivalMats[i].SetColor("_Color", new Color(1, 1, 1, selectedIndex == 0 ? 1 : 0));
        }
        for(int i = 0; i < arenaMats.Length; i++) {
            arenaMats[i].SetColor("_Color", new Color(1, 1, 1, selectedIndex == 1 ? 1 : 0));
        }
        for(int i = 0; i < deathmatchMats.Length; i++) {
            deathmatchMats[i].SetColor("_Color", new Color(1, 1, 1, selectedIndex == 2 ? 1 : 0));
        }
        for(int i = 0; i < survivalShadows.Length; i++) {
            survivalShadows[i].color = new Color(1, 1, 1, selectedIndex == 0 ? 1 : 0);
        }
        for(int i = 0; i < arenaShadows.Length; i++) {
            arenaShadows[i].color = new Color(1, 1, 1, selectedIndex == 1 ? 1 : 0);
        }
        for(int i = 0; i < deathmatchShadows.Length; i++) {
            deathmatchShadows[i].color = new Color(1, 1, 1, selectedIndex == 2 ? 1 : 0);
        }

        // The plate alpha follows the same rule, keyed on index.
        for (int i = 0; i < platesGameModes.Length; i++)
        {
            platesGameModes[i].alpha = index == i ? 1 : 0;
        }

		//reset Arena
		tweenPosition = platesGameModes[1].gameObject.GetComponent<TweenPosition>();
        // The Arena plate returns to its low position and the option sprite to a flat y-scale, so
        // the panel starts closed.
        Destroy(tweenPosition);
        platesGameModes[1].transform.localPosition = new Vector3(32f, -100, 0);
        arenaOptionsSprite.transform.position = new Vector3(1.1f, -90f, 0);
        arenaOptionsSprite.transform.localScale = new Vector3(1f, 0f, 1f);
		// All Arena choices return to index 0 with the time row focused. The arrow and label loops
		// below are derived from these indices.
		arenaSelectedOption = 0;
		arenaTimeIndex = 0;
		arenaBotsIndex = 0;
        
        // The row 0 arrows get full size: the left one is dim at index 0, and the right one is
        // bright when more than one time exists. Other rows' arrows are dim and scaled to 0.7.
        for (int i = 0; i < arenaOptionLeftArrow.Length; i++) {
            if (i == 0) {
                arenaOptionLeftArrow[i].alpha = arenaTimeIndex > 0 ? 1f : 0.494f;
                arenaOptionRightArrow[i].alpha = arenaTimeIndex < arenaTimeOption.Length - 1 ? 1f : 0.494f;
                arenaOptionLeftArrow[i].transform.localScale = new Vector3(1, 1, 1);
                arenaOptionRightArrow[i].transform.localScale = new Vector3(1, 1, 1);
            } else {
        		arenaOptionLeftArrow[i].alpha = 0.494f;
                arenaOptionRightArrow[i].alpha = 0.494f;
                arenaOptionLeftArrow[i].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                arenaOptionRightArrow[i].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            tweenScale = arenaOptionLeftArrow[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
            tweenScale = arenaOptionRightArrow[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
        }
        // Time labels get full size because their row has focus; bot labels get 0.7.
        for (int i = 0; i < arenaTimeOption.Length; i++) {
            tweenScale = arenaTimeOption[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
            arenaTimeOption[i].transform.localScale = new Vector3(1, 1, 1);
        }
        for (int i = 0; i < arenaBotsOption.Length; i++) {
            tweenScale = arenaBotsOption[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
            arenaBotsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1);
        }

        // Only the first label and shadow of each row stay visible, and every label is centred at
        // (0,-45), the rest position the slide tweens use.
        for (int i = 0; i < arenaTimeOption.Length; i++) {
        	Color c = arenaTimeOption[i].color;
            Color s = arenaTimeShadow[i].color;
            if (i == 0) {
                c.a = 1;
                s.a = 1;
            } else {
                c.a = 0;
                s.a = 0;
            }
            arenaTimeOption[i].color = c;
            arenaTimeShadow[i].color = s;
            arenaTimeOption[i].transform.localPosition = new Vector3(0, -45, 0);
        }
        for (int i = 0; i < arenaBotsOption.Length; i++) {
            Color c = arenaBotsOption[i].color;
            Color s = arenaBotsShadow[i].color;
            if (i == 0) {
                c.a = 1;
                s.a = 1;
            } else {
                c.a = 0;
                s.a = 0;
            }
            arenaBotsOption[i].color = c;
            arenaBotsShadow[i].color = s;
            arenaBotsOption[i].transform.localPosition = new Vector3(0, -45, 0);
        }

		//reset last man
		tweenPosition = platesGameModes[2].gameObject.GetComponent<TweenPosition>();
        // The Last Man panel gets the same reset: plate low, sprite flat, every index 0, and the
        // crowns row focused.
        Destroy(tweenPosition);
        platesGameModes[2].transform.localPosition = new Vector3(32f, -140, 0);
        lastManOptionsSprite.transform.position = new Vector3(1f, -215, 0);
        lastManOptionsSprite.transform.localScale = new Vector3(1f, 0f, 1f);
		lastManSelectedOption = 0;
		lastManCrownsIndex = 0;
		lastManHelmetsIndex = 0;
		lastManBotsIndex = 0;

        // Arrow setup mirrors the Arena block over three rows. Crown labels then get full size,
        // while helmet and bot labels get 0.7.
        for (int i = 0; i < lastManOptionLeftArrow.Length; i++) {
            if (i == 0) {
                lastManOptionLeftArrow[i].alpha = lastManCrownsIndex > 0 ? 1f : 0.494f;
                lastManOptionRightArrow[i].alpha = lastManCrownsIndex < lastManCrownsOption.Length - 1 ? 1f : 0.494f;
                lastManOptionLeftArrow[i].transform.localScale = new Vector3(1, 1, 1);
                lastManOptionRightArrow[i].transform.localScale = new Vector3(1, 1, 1);
            } else {
        		lastManOptionLeftArrow[i].alpha = 0.494f;
                lastManOptionRightArrow[i].alpha = 0.494f;
                lastManOptionLeftArrow[i].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                lastManOptionRightArrow[i].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            tweenScale = lastManOptionLeftArrow[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
            tweenScale = lastManOptionRightArrow[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
        }
        for (int i = 0; i < lastManCrownsOption.Length; i++) {
            tweenScale = lastManCrownsOption[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
            lastManCrownsOption[i].transform.localScale = new Vector3(1, 1, 1);
        }
        for (int i = 0; i < lastManHelmetsOption.Length; i++) {
            tweenScale = lastManHelmetsOption[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
            lastManHelmetsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1);
        }
        for (int i = 0; i < lastManBotsOption.Length; i++) {
            tweenScale = lastManBotsOption[i].gameObject.GetComponent<TweenScale>();
            Destroy(tweenScale);
            lastManBotsOption[i].transform.localScale = new Vector3(0.7f, 0.7f, 1);
        }

        // Only the first crown, helmet and bot labels and their shadows are left visible, each
        // centred at (0,-45).
        for (int i = 0; i < lastManCrownsOption.Length; i++) {
        	Color c = lastManCrownsOption[i].color;
            Color s = lastManCrownsShadow[i].color;
            if (i == 0) {
                c.a = 1;
                s.a = 1;
            } else {
                c.a = 0;
                s.a = 0;
            }
            lastManCrownsOption[i].color = c;
            lastManCrownsShadow[i].color = s;
            lastManCrownsOption[i].transform.localPosition = new Vector3(0, -45, 0);
        }
        for (int i = 0; i < lastManHelmetsOption.Length; i++) {
            Color c = lastManHelmetsOption[i].color;
            Color s = lastManHelmetsShadow[i].color;
            if (i == 0) {
                c.a = 1;
                s.a = 1;
            } else {
                c.a = 0;
                s.a = 0;
            }
            lastManHelmetsOption[i].color = c;
            lastManHelmetsShadow[i].color = s;
            lastManHelmetsOption[i].transform.localPosition = new Vector3(0, -45, 0);
        }
        for (int i = 0; i < lastManBotsOption.Length; i++) {
            Color c = lastManBotsOption[i].color;
            Color s = lastManBotsShadow[i].color;
            if (i == 0) {
                c.a = 1;
                s.a = 1;
            } else {
                c.a = 0;
                s.a = 0;
            }
            lastManBotsOption[i].color = c;
            lastManBotsShadow[i].color = s;
            lastManBotsOption[i].transform.localPosition = new Vector3(0, -45, 0);
        }
    }
    
    /// <summary>
    /// Runs as a coroutine that fades the alpha of every widget in sprite from startAlpha to
    /// destinationAlpha, keeping each widget's RGB. With disableWhenFinish set, the widgets are
    /// deactivated at the end.
    /// </summary>
    private IEnumerator fadeNGUISprites(float time, float startAlpha, float destinationAlpha, bool disableWhenFinish, UIWidget[] sprite) {
        float colorChangeProgress = 0;
        // Progress advances by rate each frame, not by elapsed time. With time 1, rate is 0.1 and
        // the fade lasts about ten frames whatever the frame rate.
        float rate = 0.1f / time;

        // Widgets are activated first, because incoming labels may have been disabled by an
        // earlier fade-out. Each is set to startAlpha so the fade begins there even if the widget
        // was left at another alpha.
        for(int i = 0; i < sprite.Length; i++) {
            if (!sprite[i].gameObject.activeInHierarchy) {
            	sprite[i].gameObject.SetActive(true);
            }
            Color c = sprite[i].color;
            c.a = startAlpha;
            sprite[i].color = c;
        }
        while (colorChangeProgress < 1)
        {
            colorChangeProgress += rate;
            for(int i = 0; i < sprite.Length; i++) {
                // Start and end are rebuilt from the widget's current colour each frame, so only
                // alpha is interpolated. Color.Lerp clamps progress at 1 if it overshoots.
                Color start = sprite[i].color;
                Color end = sprite[i].color;
                start.a = startAlpha;
                end.a = destinationAlpha;
                sprite[i].color = Color.Lerp(start, end, colorChangeProgress);
            }

            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
        // Outgoing labels are switched off after their fade, so only the current value remains
        // active in each row.
        if (disableWhenFinish) {
            for(int i = 0; i < sprite.Length; i++) {
                if (sprite[i].gameObject.activeInHierarchy) {
                	sprite[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
