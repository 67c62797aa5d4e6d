/*
 * Runs the level-choice screen for both single-player and multiplayer menus. Horizontal input
 * steps through theme containers that slide sideways and cross-fade. In multiplayer, vertical
 * input picks a layout within the current theme by highlighting its label and swapping the preview
 * sprite. Input from every CustomInputManager on the GameObject is merged, so any player can
 * steer. activate() sets the theme to Forest, centres the first container and resets labels and
 * timers. Accept passes theme and layout to MenuManager.startGame, cancel returns to the previous
 * selection screen, and deactivate() hides the object after a delay.
 */
using UnityEngine;
using Rewired;

[RequireComponent(typeof(CustomInputManager))]
public class ThemesSelector : MonoBehaviour
{
	public AnimationCurve themeSelectionCurve;
	public AnimationCurve layoutSelectionCurve;
	public AnimationCurve arrowAnimation;

	public UISprite leftArrowTheme;
	public UISprite rightArrowTheme;

	/// <summary>
	/// Both panel arrays are indexed by theme and faded together; activate() loops over
	/// layoutThemePanel's length, so spriteThemePanel needs at least as many entries.
	/// </summary>
	public UIPanel[] spriteThemePanel;
	public UIPanel[] layoutThemePanel;

	public GameObject[] containersThemes;
	public UISprite[] spriteThemes;

	/// <summary>
	/// Each label array is paired with a shadow array in the same order. The reset loops run over
	/// labelFlorest's length, so the ice and cavern arrays and all the shadow arrays need at least
	/// that many entries.
	/// </summary>
	public UILabel[] labelFlorest;
	public UILabel[] labelShadowFlorest;

	public UILabel[] labelIce;
	public UILabel[] labelShadowIce;

	public UILabel[] labelCavern;
	public UILabel[] labelShadowCavern;

	public UILabel[] labelRandom;
	public UILabel[] labelShadowRandom;

	/// <summary>
	/// When set, this chooses survival preview sprites, a lower container row and the single-player
	/// back target, and turns off vertical layout selection.
	/// </summary>
	public bool isSinglePlayer;



	float inputDelay = 0.25f;
	/// <summary>
	/// Vertical position of every theme container, set in activate() and reused by all slide
	/// tweens.
	/// </summary>
	float heightYThemes;
	float deactivateTimer;

	float fadeVelocity = 4.5f;

	/// <summary>
	/// Accept is ignored while this is None; activate() sets Forest, and afterwards only the four
	/// named themes are assigned.
	/// </summary>
	GameTheme selectedGameTheme = GameTheme.None;
	int selectedThemeIndex;
	int selectedLayoutIndex;

	CustomInputManager[] players;

	float inputTimer;
	/// <summary>
	/// Separate countdown for accept, so direction steps do not delay confirming, and activate()
	/// can hold accept off on its own.
	/// </summary>
	float inputAcceptTimer;

	int theme_fadeInIndex = -1;
	int theme_fadeOutIndex = -1;

	float theme_fadeInAlpha = 0.0f;
	float theme_fadeOutAlpha = 0.0f;

	void Start()
	{
		players = GetComponents<CustomInputManager>();
	}


	void Update()
	{
		if (deactivateTimer > 0)
		{
			deactivateTimer -= Time.deltaTime;
			if (deactivateTimer <= 0)
			{
				gameObject.SetActive(false);
			}
		}


		// ALPHA GAME THEMES
		if (theme_fadeInIndex >= 0 && theme_fadeInAlpha < 1.0f)
		{
			theme_fadeInAlpha += Time.deltaTime * fadeVelocity;
			spriteThemePanel[theme_fadeInIndex].alpha = theme_fadeInAlpha;
			layoutThemePanel[theme_fadeInIndex].alpha = theme_fadeInAlpha;
		}
		if (theme_fadeOutIndex >= 0 && theme_fadeOutAlpha > 0.0f)
		{
			theme_fadeOutAlpha -= Time.deltaTime * fadeVelocity;
			spriteThemePanel[theme_fadeOutIndex].alpha = theme_fadeOutAlpha;
			layoutThemePanel[theme_fadeOutIndex].alpha = theme_fadeOutAlpha;
		}


		if (gameObject.activeInHierarchy && deactivateTimer <= 0 && !MenuManager.Instance.lockInput)
		{
			float deltaTime = Time.deltaTime;
			Vector3 direction = Vector3.zero;
			bool isAccept = false;
			bool isCancel = false;
			// Only managers whose isSet() is true count; any accept or cancel press counts, and
			// when several push a direction the last one in the array wins.
			for (int i = 0; i < players.Length; i++)
			{
				if (players[i].isSet())
				{
					if (players[i].getDirection() != Vector3.zero)
					{
						direction = players[i].getDirection();
					}
					if (players[i].isAcceptDown())
					{
						isAccept = true;
					}
					if (players[i].isCancelDown())
					{
						isCancel = true;
					}
				}
			}
			if (inputTimer <= 0)
			{
				if (direction.x != 0)
				{
					inputTimer = inputDelay;

					int lastSelectedThemeIndex = selectedThemeIndex;

					// The theme index is clamped, not wrapped: with four containers, a right press
					// at index 3 stays at 3, and only the arrow alphas below are reapplied.
					if (direction.x > 0)
					{
						selectedThemeIndex++;
						if (selectedThemeIndex > containersThemes.Length - 1)
						{
							selectedThemeIndex = containersThemes.Length - 1;
						}
					}
					else
					{
						selectedThemeIndex--;
						if (selectedThemeIndex < 0)
						{
							selectedThemeIndex = 0;
						}
					}

					// An arrow dims when no further theme lies in its direction; for example, at
					// index 0 the left arrow is dim.
					leftArrowTheme.alpha = (selectedThemeIndex > 0)? 0.784f: 0.1569f;
					rightArrowTheme.alpha = (selectedThemeIndex < containersThemes.Length - 1) ? 0.784f : 0.1569f;

					if (lastSelectedThemeIndex != selectedThemeIndex)
					{
						SoundManager.Instance.playMenuSelect();

						// Cases 0 to 3 must match the order of containersThemes, with 3 as the
						// random theme.
						switch (selectedThemeIndex)
						{
							///Forest
							case 0:
							{
								selectedGameTheme = GameTheme.Forest;
							}
							break;

							///Ice
							case 1:
							{
								selectedGameTheme = GameTheme.Ice;
							}
							break;

							///Cavern
							case 2:
							{
								selectedGameTheme = GameTheme.Cavern;
							}
							break;

							case 3:
							{
								selectedGameTheme = GameTheme.RandomTheme;
							}
							break;
						}

						// Changing theme resets the layout to 0, so every label returns to the
						// small grey look and the first label of each theme is enlarged and
						// inverted.
						selectedLayoutIndex = 0;

						Color _gray = new Color(34.0f / 255.0f, 46.0f / 255.0f, 70.0f / 255.0f);
						for (int i = 0; i < labelFlorest.Length; i++)
						{
							labelFlorest[i].parent.transform.localScale = new Vector3(0.9f, 0.9f, 1);
							labelFlorest[i].color = _gray;
							labelShadowFlorest[i].color = Color.white;
							
							labelIce[i].parent.transform.localScale = new Vector3(0.9f, 0.9f, 1);
							labelIce[i].color = _gray;
							labelShadowIce[i].color = Color.white;
							
							labelCavern[i].parent.transform.localScale = new Vector3(0.9f, 0.9f, 1);
							labelCavern[i].color = _gray;
							labelShadowCavern[i].color = Color.white;
						}

						labelFlorest[0].parent.transform.localScale = new Vector3(1.1f, 1.1f, 1);
						labelFlorest[0].color = Color.white;
						labelShadowFlorest[0].color = _gray;
						
						labelIce[0].parent.transform.localScale = new Vector3(1.1f, 1.1f, 1);
						labelIce[0].color = Color.white;
						labelShadowIce[0].color = _gray;
						
						labelCavern[0].parent.transform.localScale = new Vector3(1.1f, 1.1f, 1);
						labelCavern[0].color = Color.white;
						labelShadowCavern[0].color = _gray;

						labelRandom[0].parent.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                        labelRandom[0].color = Color.white;
                        labelShadowRandom[0].color = _gray;


						// Preview sprites go back to each theme's first layout, since a layout
						// change may have replaced them.
						if (!isSinglePlayer)
						{
							spriteThemes[0].spriteName = "Jungle_01_Tex";
							spriteThemes[1].spriteName = "Ice_01_Tex";
							spriteThemes[2].spriteName = "Lava_01_Tex";
						}
						else
						{
							spriteThemes[0].spriteName = "Jungle_01Survival_Tex";
							spriteThemes[1].spriteName = "Ice_01Survival_Tex";
							spriteThemes[2].spriteName = "Lava_01Survival_Tex";
						}

						TweenScale ts = null;
						TweenPosition tp = null;
						if (direction.x > 0)
						{
							if (rightArrowTheme.gameObject.activeInHierarchy)
							{
								ts = TweenScale.Begin(rightArrowTheme.gameObject, 0.3f, new Vector3(1, 1, 1));
								ts.animationCurve = arrowAnimation;
								ts.from = new Vector3(0.7f, 0.7f, 1);
							}

							// Moving right slides the old container from 0 to -1920 and brings the
							// new one in from 1920 along themeSelectionCurve; the left branch
							// mirrors the signs.
							tp = TweenPosition.Begin(containersThemes[lastSelectedThemeIndex].gameObject, 0.3f, new Vector3(-1920.0f, heightYThemes, 0));
							tp.from = new Vector3(0, heightYThemes, 0);

							//Center
							tp = TweenPosition.Begin(containersThemes[selectedThemeIndex].gameObject, 0.3f, new Vector3(0, heightYThemes, 0));
							tp.animationCurve = themeSelectionCurve;
							tp.from = new Vector3(1920, heightYThemes, 0);
						}
						else
						{
							if (leftArrowTheme.gameObject.activeInHierarchy)
							{
								ts = TweenScale.Begin(leftArrowTheme.gameObject, 0.3f, new Vector3(1, 1, 1));
								ts.animationCurve = arrowAnimation;
								ts.from = new Vector3(0.7f, 0.7f, 1);
							}

							tp = TweenPosition.Begin(containersThemes[lastSelectedThemeIndex].gameObject, 0.3f, new Vector3(1920, heightYThemes, 0));
							tp.from = new Vector3(0, heightYThemes, 0);

							//Center
							tp = TweenPosition.Begin(containersThemes[selectedThemeIndex].gameObject, 0.3f, new Vector3(0, heightYThemes, 0));
							tp.animationCurve = themeSelectionCurve;
							tp.from = new Vector3(-1920, heightYThemes, 0);
						}

						// The old theme's panels fade out while the new ones fade in at 4.5 per
						// second, which takes about 0.22 s.
						theme_fadeOutIndex = lastSelectedThemeIndex;
						theme_fadeOutAlpha = 1.0f;

						theme_fadeInIndex = selectedThemeIndex;
						theme_fadeInAlpha = 0.0f;
					}
				}

				// Positive z moves toward layout 0 and negative z toward the last layout, clamped
				// at both ends.
				if (direction.z != 0 && !isSinglePlayer)
				{
					inputTimer = inputDelay;

					UILabel[] labelsSelected = null;
					UILabel[] labelsShadows = null;

					if (selectedGameTheme == GameTheme.Forest)
					{
						labelsSelected = labelFlorest;
						labelsShadows = labelShadowFlorest;
					}
					else if (selectedGameTheme == GameTheme.Ice)
					{
						labelsSelected = labelIce;
						labelsShadows = labelShadowIce;
					}
					else if (selectedGameTheme == GameTheme.Cavern)
					{
						labelsSelected = labelCavern;
						labelsShadows = labelShadowCavern;
					}
					else if (selectedGameTheme == GameTheme.RandomTheme)
					{
						labelsSelected = labelRandom;
						labelsShadows = labelShadowRandom;
					}

					int lastSelectedLayoutIndex = selectedLayoutIndex;

					if (direction.z > 0)
					{
						selectedLayoutIndex--;
						if (selectedLayoutIndex < 0)
						{
							selectedLayoutIndex = 0;
						}
					}
					else
					{
						selectedLayoutIndex++;
						if (selectedLayoutIndex > labelsSelected.Length - 1)
						{
							selectedLayoutIndex = labelsSelected.Length - 1;
						}
					}

					SoundManager.Instance.playMenuSelect();

					TweenScale ts = null;

					// The previous label shrinks to 0.9 over 0.1 s while the new one grows to 1.1
					// along layoutSelectionCurve; the colours swap, so the selected text is white
					// over a dark shadow.
					ts = TweenScale.Begin(labelsSelected[lastSelectedLayoutIndex].transform.parent.gameObject, 0.1f, new Vector3(0.9f, 0.9f, 1));
					ts.style = UITweener.Style.Once;

					ts = TweenScale.Begin(labelsSelected[selectedLayoutIndex].transform.parent.gameObject, 0.3f, new Vector3(1.1f, 1.1f, 1.2f));
					ts.from = new Vector3(0.9f, 0.9f, 1);
                    ts.animationCurve = layoutSelectionCurve;
					ts.style = UITweener.Style.Once;

					labelsSelected[lastSelectedLayoutIndex].color = new Color(34.0f / 255.0f, 46.0f / 255.0f, 70.0f / 255.0f);
					labelsShadows[lastSelectedLayoutIndex].color = Color.white;

					labelsSelected[selectedLayoutIndex].color = Color.white;
					labelsShadows[selectedLayoutIndex].color = new Color(34.0f / 255.0f, 46.0f / 255.0f, 70.0f / 255.0f);


					// In demo builds only layout 0 is playable, so later layouts show a blocked
					// preview and accept plays the error sound. Outside demo builds, layout index
					// 2 on Ice gives "Ice_03_Tex" through the zero-padded format.
					if(UIManager.isDemo && selectedLayoutIndex > 0)
					{
						spriteThemes[selectedThemeIndex].spriteName = "Level_Blocked";
					}
					else
					{
						// There is no case for the random theme, so its sprite is left unchanged.
						switch(selectedThemeIndex)
						{
							case 0:
							spriteThemes[selectedThemeIndex].spriteName = string.Format("Jungle_{0:00}_Tex", (selectedLayoutIndex+1));
							break;
							
							case 1:
							spriteThemes[selectedThemeIndex].spriteName = string.Format("Ice_{0:00}_Tex", (selectedLayoutIndex+1));
							break;
							
							case 2:
							spriteThemes[selectedThemeIndex].spriteName = string.Format("Lava_{0:00}_Tex", (selectedLayoutIndex+1));
							break;
						}
					}


				}

				// Both timers are reset so no further direction or accept input is handled here
				// while navigating away.
				if (isCancel)
				{
					inputTimer = MenuManager.screenTranstionInputDelay;
					inputAcceptTimer = MenuManager.screenTranstionInputDelay;

					SoundManager.Instance.playMenuButtonBack();
					if (isSinglePlayer)
					{
						MenuManager.Instance.NavigateSinglePlayerSelection();
					}
					else
					{
						MenuManager.Instance.NavigateMultiplayerSelection(false);
					}
				}
			}
			else
			{
				inputTimer -= deltaTime;
			}

			// Accept is checked even while the direction timer runs, because it uses its own
			// timer.
			if (inputAcceptTimer <= 0)
			{
				if (isAccept && selectedGameTheme != GameTheme.None)
				{
					if(UIManager.isDemo && selectedLayoutIndex > 0)
					{
						SoundManager.Instance.playMenuWrong();
					}
					else
					{
						MenuManager.Instance.startGame(this.selectedGameTheme, selectedLayoutIndex);
					}
				}
			}
			else
			{
				inputAcceptTimer -= deltaTime;
			}
		}
	}

	public void activate()
	{
		gameObject.SetActive(true);

		if (isSinglePlayer)
		{
			// Single-player containers sit 105 units lower.
			heightYThemes = -105;
		}
		else
		{
			heightYThemes = 0;
		}

		// Accept is held off for 2 s after the screen opens, longer than the direction delay.
		inputAcceptTimer = 2.0f;
		inputTimer = MenuManager.screenTranstionInputDelay;

		selectedGameTheme = GameTheme.Forest;
		selectedThemeIndex = 0;
		selectedLayoutIndex = 0;

		theme_fadeInIndex = -1;
		theme_fadeOutIndex = -1;

		theme_fadeInAlpha = 0.0f;
		theme_fadeOutAlpha = 0.0f;

		if (!isSinglePlayer)
		{
			spriteThemes[0].spriteName = "Jungle_01_Tex";
			spriteThemes[1].spriteName = "Ice_01_Tex";
			spriteThemes[2].spriteName = "Lava_01_Tex";
		}
		else
		{
			spriteThemes[0].spriteName = "Jungle_01Survival_Tex";
			spriteThemes[1].spriteName = "Ice_01Survival_Tex";
			spriteThemes[2].spriteName = "Lava_01Survival_Tex";
		}

		// All panels return to full alpha, undoing any fade left from an earlier visit; unselected
		// containers are placed off-screen at x 1920 below.
		for (int i = 0; i < layoutThemePanel.Length; i++)
		{
			layoutThemePanel[i].alpha = 1;
			spriteThemePanel[i].alpha = 1;
		}

		for (int i = 0; i < containersThemes.Length; i++)
		{
			containersThemes[i].transform.localPosition = new Vector3(1920, heightYThemes, 0);
		}
		containersThemes[selectedThemeIndex].transform.localPosition = new Vector3(0, heightYThemes, 0);


		Color _gray = new Color(34.0f / 255.0f, 46.0f / 255.0f, 70.0f / 255.0f);
		for (int i = 0; i < labelFlorest.Length; i++)
		{
			labelFlorest[i].parent.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			labelFlorest[i].color = _gray;
			labelShadowFlorest[i].color = Color.white;
			
			labelIce[i].parent.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			labelIce[i].color = _gray;
			labelShadowIce[i].color = Color.white;
			
			labelCavern[i].parent.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			labelCavern[i].color = _gray;
			labelShadowCavern[i].color = Color.white;
		}

		labelFlorest[0].parent.transform.localScale = new Vector3(1.1f, 1.1f, 1);
		labelFlorest[0].color = Color.white;
		labelShadowFlorest[0].color = _gray;
		
		labelIce[0].parent.transform.localScale = new Vector3(1.1f, 1.1f, 1);
		labelIce[0].color = Color.white;
		labelShadowIce[0].color = _gray;
		
		labelCavern[0].parent.transform.localScale = new Vector3(1.1f, 1.1f, 1);
		labelCavern[0].color = Color.white;
		labelShadowCavern[0].color = _gray;

		labelRandom[0].parent.transform.localScale = new Vector3(1.1f, 1.1f, 1);
		labelRandom[0].color = Color.white;
		labelShadowRandom[0].color = _gray;

	}

	/// <summary>
	/// This only schedules hiding: Update disables the object 0.5 s later and ignores input
	/// meanwhile. Nothing happens if the object is already inactive.
	/// </summary>
	public void deactivate()
	{
		if (gameObject.activeInHierarchy)
		{
			deactivateTimer = 0.5f;
		}
	}
}
