/*
 * Drives a single-player character picker that shows one porcupine at a time and steps left or
 * right through them, wrapping at both ends. activate() resets the picker, reloads the materials
 * and leaves only entry 0 visible. Update() reads one CustomInputManager, slides the old and new
 * entries with tweens and cross-fades their material, shadow and blocked-sprite alpha. Accept
 * stores the choice in UIManager.playerOneType and moves on to theme selection, while cancel
 * returns to game modes. deactivate() only arms a timer: input is ignored until it runs out, and
 * then the object is hidden.
 */
using UnityEngine;
using Rewired;

public class SingleplayerSelector : MonoBehaviour
{
	public AnimationCurve arrowAnimation;
	public GameObject singleplayerPressA;
	public GameObject singleplayerReady;
	/// <summary>
	/// These arrays are indexed in step with singleplayerShadows and singleplayerMaterials, so all
	/// three must share the same order. Each animator's parent is the object that is moved, shown
	/// and hidden.
	/// </summary>
	public Animator[] singleplayerPorcupines;
	public tk2dSprite[] singleplayerShadows;
	/// <summary>
	/// Entry 0 belongs to porcupine 4 and entry 1 to porcupine 5; Update subtracts 4 to map between
	/// them.
	/// </summary>
	public UISprite[] singleplayerBlockedSprites;
	public Material[] singleplayerMaterials;

	public GameObject singleplayerLeftArrow;
	public GameObject singleplayerRightArrow;

	[HideInInspector]
	public int selectedIndex;
	/// <summary>
	/// While this is above zero, input is ignored; when it reaches zero the GameObject is disabled.
	/// </summary>
	float deactivateTimer;
	float inputDelay = 0.25f;
	CustomInputManager input;
	float inputTimer;

	/// <summary>
	/// Alpha change per second: at 5, a full fade takes about 0.2 s, which is shorter than the 0.3
	/// s slide.
	/// </summary>
	float fadeVelocity = 5.0f;

	/// <summary>
	/// Index of the entry currently fading in or out, or -1 when no such fade is pending; each step
	/// replaces both.
	/// </summary>
	int survival_fadeInIndex = -1;
	int survival_fadeOutIndex = -1;
	float survival_fadeInAlpha = 0.0f;
	float survival_fadeOutAlpha = 0.0f;


	void Start()
	{
		input = GetComponent<CustomInputManager>();
	}

	void Update()
	{
		if(deactivateTimer > 0)
		{
			deactivateTimer -= Time.deltaTime;
			if (deactivateTimer <= 0)
			{
				gameObject.SetActive(false);
			}
		}


		// ALPHA SURVIVAL PORCUPINES
		if (survival_fadeInIndex >= 0 && survival_fadeInAlpha < 1.0f)
		{
			survival_fadeInAlpha += Time.deltaTime * fadeVelocity;
			singleplayerMaterials[survival_fadeInIndex].SetColor("_Color", new Color(1, 1, 1, survival_fadeInAlpha));
			singleplayerShadows[survival_fadeInIndex].color = new Color(1, 1, 1, survival_fadeInAlpha);

			if (survival_fadeInIndex == 4 || survival_fadeInIndex == 5)
			{
                singleplayerBlockedSprites[survival_fadeInIndex - 4].alpha = survival_fadeInAlpha;
			}
		}
		if (survival_fadeOutIndex >= 0 && survival_fadeOutAlpha > 0.0f)
		{
			survival_fadeOutAlpha -= Time.deltaTime * fadeVelocity;
			singleplayerMaterials[survival_fadeOutIndex].SetColor("_Color", new Color(1, 1, 1, survival_fadeOutAlpha));
			singleplayerShadows[survival_fadeOutIndex].color = new Color(1, 1, 1, survival_fadeOutAlpha);

			if (survival_fadeOutIndex == 4 || survival_fadeOutIndex == 5)
			{
                singleplayerBlockedSprites[survival_fadeOutIndex - 4].alpha = survival_fadeOutAlpha;
			}

			// Once an entry is fully transparent its parent is disabled, so normally only the
			// selected porcupine stays active.
			if (survival_fadeOutAlpha <= 0)
			{
                singleplayerPorcupines[survival_fadeOutIndex].transform.parent.gameObject.SetActive(false);
			}
		}


		if (gameObject.activeInHierarchy && deactivateTimer <= 0 && !MenuManager.Instance.lockInput)
		{
			float deltaTime = Time.deltaTime;
			Vector3 direction = input.getDirection();
			if (inputTimer <= 0)
			{
				if (direction.x != 0)
				{
					inputTimer = inputDelay;

					// The fade-out slot is about to be reused, so the entry still fading from a
					// previous step is snapped to fully transparent rather than left part-visible.
					if (survival_fadeOutIndex >= 0)
					{
						singleplayerMaterials[survival_fadeOutIndex].SetColor("_Color", new Color(1, 1, 1, 0));
						singleplayerShadows[survival_fadeOutIndex].color = new Color(1, 1, 1, 0);

						if (survival_fadeOutIndex == 4 || survival_fadeOutIndex == 5)
						{
                            singleplayerBlockedSprites[survival_fadeOutIndex - 4].alpha = 0;
						}

					}
					survival_fadeOutIndex = selectedIndex;
					survival_fadeOutAlpha = 1.0f;


					SoundManager.Instance.playMenuSelect();

					TweenScale arrowTS = null;
					TweenPosition tp = null;
					// Stepping right pushes the current entry from x -15 to -300 and brings the
					// next one in from 300 to -15; stepping left mirrors this. With six entries,
					// index 5 stepping right wraps to 0.
					if (direction.x > 0)
					{
                        tp = TweenPosition.Begin(singleplayerPorcupines[selectedIndex].transform.parent.gameObject, 0.3f, new Vector3(-300, -75f, -150));
                        tp.from = new Vector3(-15, -75f, -150);

						arrowTS = TweenScale.Begin(singleplayerRightArrow, 0.3f, new Vector3(1, 1, 1));
						arrowTS.animationCurve = arrowAnimation;
						arrowTS.from = new Vector3(0.7f, 0.7f, 1);

						selectedIndex++;
						if (selectedIndex > singleplayerPorcupines.Length - 1)
						{
							selectedIndex = 0;
						}

                        tp = TweenPosition.Begin(singleplayerPorcupines[selectedIndex].transform.parent.gameObject, 0.3f, new Vector3(-15, -75f, -150));
                        tp.from = new Vector3(300, -75f, -150);
					}
					else
					{
                        tp = TweenPosition.Begin(singleplayerPorcupines[selectedIndex].transform.parent.gameObject, 0.3f, new Vector3(300, -75f, -150));
                        tp.from = new Vector3(-15, -75f, -150);

						arrowTS = TweenScale.Begin(singleplayerLeftArrow, 0.3f, new Vector3(1, 1, 1));
						arrowTS.animationCurve = arrowAnimation;
						arrowTS.from = new Vector3(0.7f, 0.7f, 1);

						selectedIndex--;
						if (selectedIndex < 0)
						{
							selectedIndex = singleplayerPorcupines.Length - 1;
						}

                        tp = TweenPosition.Begin(singleplayerPorcupines[selectedIndex].transform.parent.gameObject, 0.3f, new Vector3(-15, -75f, -150));
                        tp.from = new Vector3(-300, -75f, -150);
					}

                    // The incoming entry may have been disabled by an earlier fade-out or by
                    // activate(), so it is re-enabled before it fades in from alpha 0.
                    singleplayerPorcupines[selectedIndex].transform.parent.gameObject.SetActive(true);


					survival_fadeInIndex = selectedIndex;
					survival_fadeInAlpha = 0.0f;
				}

				if (input.isCancelDown())
				{
					MenuManager.Instance.NavigateGameModes();
				}

				if (input.isAcceptDown())
				{
					// In demo builds only the first four porcupines can be chosen; index 4 or 5
					// plays the error sound instead.
					if (!UIManager.isDemo || selectedIndex < 4)
					{
						singleplayerPressA.SetActive(false);
						singleplayerReady.SetActive(true);

                        // Always pick the selected porcupine
						UIManager.playerOneType = (PorcupineType)selectedIndex;
						singleplayerPorcupines[selectedIndex].SetTrigger("isSelected");

						SoundManager.Instance.playPorcunipineSelected(UIManager.playerOneType);
						SoundManager.Instance.playMenuButtonA();

						MenuManager.Instance.NavigateSingleplayerThemes();
					}
					else
					{
						SoundManager.Instance.playMenuWrong();
					}
				}
			}
			else
			{
				inputTimer -= deltaTime;
			}
		}
	}

	public void activate()
	{
		selectedIndex = 0;
		// Input stays blocked for the transition delay, so the press that opened this screen does
		// not also act on it.
		inputTimer = MenuManager.screenTranstionInputDelay;
		deactivateTimer = 0;
		survival_fadeInIndex = -1;
		survival_fadeOutIndex = -1;
		survival_fadeInAlpha = 0.0f;
		survival_fadeOutAlpha = 0.0f;
		
		for (int i = 0; i < singleplayerPorcupines.Length; i++)
		{
            // Leftover tweens are destroyed so an unfinished slide cannot move an entry after it
            // is re-centred below.
            TweenPosition tp = singleplayerPorcupines[i].transform.parent.GetComponent<TweenPosition>();
			Destroy(tp);

            singleplayerPorcupines[i].transform.parent.gameObject.SetActive(i == selectedIndex);

            singleplayerPorcupines[i].transform.parent.localPosition = new Vector3(-15, -75f, -150);
		}

		{
            // The blocked overlays appear only in demo builds, matching the accept rule in Update.
            singleplayerBlockedSprites[0].gameObject.SetActive(UIManager.isDemo);
            singleplayerBlockedSprites[1].gameObject.SetActive(UIManager.isDemo);
		}

		// Materials are reloaded into the array at fixed indices 0 to 5, so it and the shadow
		// array need six entries. Entry 0 starts opaque and the rest start transparent until
		// selected; in demo builds, entries 4 and 5 get the "_Black" textures.
		singleplayerMaterials[0] = (Material)Resources.Load("Materials/Yellow_Texture");
		singleplayerMaterials[0].SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Yellow_Texture"));
		singleplayerMaterials[0].SetColor("_Color", new Color(1, 1, 1, 1));
		singleplayerShadows[0].color = new Color(1, 1, 1, 1);

		singleplayerMaterials[1] = (Material)Resources.Load("Materials/Red_Texture");
		singleplayerMaterials[1].SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Red_Texture"));
		singleplayerMaterials[1].SetColor("_Color", new Color(1, 1, 1, 0));
		singleplayerShadows[1].color = new Color(1, 1, 1, 0);

		singleplayerMaterials[2] = (Material)Resources.Load("Materials/Green_Texture");
		singleplayerMaterials[2].SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Green_Texture"));
		singleplayerMaterials[2].SetColor("_Color", new Color(1, 1, 1, 0));
		singleplayerShadows[2].color = new Color(1, 1, 1, 0);

		singleplayerMaterials[3] = (Material)Resources.Load("Materials/Blue_Texture");
		singleplayerMaterials[3].SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Blue_Texture"));
		singleplayerMaterials[3].SetColor("_Color", new Color(1, 1, 1, 0));
		singleplayerShadows[3].color = new Color(1, 1, 1, 0);

		singleplayerMaterials[4] = (Material)Resources.Load("Materials/Orange_Texture");
		if (UIManager.isDemo)
		{
			singleplayerMaterials[4].SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Orange_Texture_Black"));
		}
		else
		{
			singleplayerMaterials[4].SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Orange_Texture"));
		}
		singleplayerMaterials[4].SetColor("_Color", new Color(1, 1, 1, 0));
		singleplayerShadows[4].color = new Color(1, 1, 1, 0);

		singleplayerMaterials[5] = (Material)Resources.Load("Materials/Pink_Texture");
		if (UIManager.isDemo)
		{
			singleplayerMaterials[5].SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Pink_Texture_Black"));
		}
		else
		{
			singleplayerMaterials[5].SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Pink_Texture"));
		}
		singleplayerMaterials[5].SetColor("_Color", new Color(1, 1, 1, 0));
		singleplayerShadows[5].color = new Color(1, 1, 1, 0);
		
		singleplayerPressA.SetActive(true);
		singleplayerReady.SetActive(false);

		gameObject.SetActive(true);
	}

	public void deactivate()
	{
		// Hiding is delayed to twice the transition's disable time; Update ignores input
		// meanwhile.
		deactivateTimer = MenuManager.screenTranstionDisableScreen * 2.0f;
		inputTimer = MenuManager.screenTranstionInputDelay;
	}
}
