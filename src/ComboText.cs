/*
 * Shows a combo count at a board position: activate fades and pops the label in and arms a timer,
 * and Update fades and lifts the label when the timer runs out, then hides the object once it is
 * fully transparent.
 */
using UnityEngine;

public class ComboText : MonoBehaviour {

	public UILabel text;
	public UILabel shadow;
	public AnimationCurve popCurve;

	private float comboTimer = 0f;
	private float comboDelay = 0.5f;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (comboTimer > 0f)
		{
			comboTimer -= Time.deltaTime;
			if (comboTimer <= 0f)
			{
				TweenAlpha comboFade = TweenAlpha.Begin(text.gameObject, 0.1f, 0f);
				comboFade.from = 1f;

				Vector3 newPosition = transform.localPosition;
				newPosition.y += 30;
				
				TweenPosition.Begin(text.gameObject, 0.1f, newPosition);
			}
		}
		else if (text.finalAlpha == 0f)
		{
			// Reached once the timer has run out and the fade-out has brought alpha to zero.
			gameObject.SetActive(false);
		}
	}

	public void activate(Vector3 position, int combo)
	{
		// Board x and z become label x and y at 45 units per cell, so (2, 0, 3) gives (90, 135,
		// 0).
		transform.localPosition = new Vector3(position.x * 45, position.z * 45, 0f);

		text.text = combo.ToString();
		shadow.text = combo.ToString();

		comboTimer = comboDelay;

		TweenAlpha comboFade = TweenAlpha.Begin(text.gameObject, 0.1f, 1f);
		comboFade.from = 0.1f;

		TweenScale comboPop = TweenScale.Begin(text.gameObject, 0.3f, new Vector3(1f, 1f, 1f));
		comboPop.from = new Vector3(0.5f, 0.5f, 0.5f);
		comboPop.animationCurve = popCurve;

		gameObject.SetActive(true);
	}
}
