/*
 * Plays a falling-rock hazard in two timed stages once activate is called. First a shadow grows
 * and fades in over about 0.67 s. When it finishes, the rock sprite appears and fades in over 0.5
 * s. On impact the code plays particles, shakes the camera and stuns any Player collider in a
 * vertical column around the rock, plays a sound only if none was hit, and then deactivates
 * itself. The two progress fields chain the stages: each stage runs while its value is below 1.
 */
using UnityEngine;

public class Rock : MonoBehaviour {

	public tk2dSprite shadow;

	public tk2dSprite rockSprite;

	public AnimationCurve fallAnimation;
	
	private TweenScale rockTweenScale;
	private TweenScale shadowTweenScale;

	private float rockFadingProgress = 1;
	private float shadowFadingProgress = 1;

	private Color rockStartColor = new Color(1f, 0.89f, 0.596f, 0.2f);
	private Color rockFinalColor = new Color(1f, 0.89f, 0.596f, 1);

	private Color shadowStartColor = new Color(1,1,1,0);
	private Color shadowFinalColor = new Color(1,1,1,1);

	private Vector3 rockStartScale = new Vector3(4, 4, 1);

	void Start () {
	
	}

	void Update () {
		if (rockTweenScale != null) {
			// The tweens are switched off while the time scale is 0 so they freeze during a pause;
			// the fades already freeze there because deltaTime is then 0.
			rockTweenScale.enabled = Time.timeScale > 0;
		}
		if (shadowTweenScale != null) {
			shadowTweenScale.enabled = Time.timeScale > 0;
		}

		if (shadowFadingProgress < 1) {
			// At rate 1.5 the shadow fade takes about 0.67 s. Color.Lerp clamps t, so overshooting
			// 1 on the last frame is harmless.
			shadowFadingProgress += Time.deltaTime*1.5f;
			shadow.color = Color.Lerp(shadowStartColor, shadowFinalColor, shadowFadingProgress);
			if (shadowFadingProgress >= 1) {
				rockSprite.gameObject.SetActive(true);
				rockSprite.transform.localScale = new Vector3(3, 3, 1);
				rockSprite.color = rockStartColor;
				rockTweenScale = TweenScale.Begin(rockSprite.gameObject, 0.5f, new Vector3(1, 1, 1));
				// This replaces the tween's start scale with (4,4,1) after the (3,3,1) set on the
				// sprite above.
				rockTweenScale.from = rockStartScale;
				rockTweenScale.animationCurve = fallAnimation;
				rockFadingProgress = 0;
			}
		}
		if (rockFadingProgress < 1) {
			// At rate 2 the rock fade lasts 0.5 s; reaching 1 is the impact moment.
			rockFadingProgress += Time.deltaTime*2;
			rockSprite.color = Color.Lerp(rockStartColor, rockFinalColor, rockFadingProgress);
			if (rockFadingProgress >= 1) {
				bool playerHit = false;

				Vector3 position = transform.position;
				position.y = 8;
				ParticleManager.Instance.playRockFallHit(position, Quaternion.Euler(-90,0,0));

				CameraShake.Instance.shake(Vector3.forward, 0.2f, 0.2f);

				Vector3 position2 = transform.position;
				position2.y = -20;
				// A radius-1 sphere swept upward 100 units from y = -20 covers roughly y -20 to 80
				// above the rock's x and z. Every Player collider found is stunned.
				RaycastHit[] hitArray = Physics.SphereCastAll(position2, 1f, Vector3.up, 100f);
				for (int i = 0; i < hitArray.Length; i++) {
					if (hitArray[i].collider.CompareTag("Player")) {
						playerHit = true;
						hitArray[i].rigidbody.SendMessage("stun", SendMessageOptions.DontRequireReceiver);
					}
				}

				if (!playerHit) {
					SoundManager.Instance.playCavernRockHit();
				}

				deactivate();
			}
		}
	}

	public void activate(Vector3 position) {
		gameObject.SetActive(true);
		rockSprite.gameObject.SetActive(false);
		shadow.gameObject.SetActive(true);

		shadow.transform.localScale = Vector3.zero;
		shadow.color = shadowStartColor;
		shadowFadingProgress = 0;
		// Holding this at 1 keeps the rock stage idle until the shadow stage hands over.
		rockFadingProgress = 1;
		shadowTweenScale = TweenScale.Begin(shadow.gameObject, 0.75f, new Vector3(2, 2.25f, 1));
		shadowTweenScale.from = Vector3.zero;
		shadowTweenScale.animationCurve = fallAnimation;

		// The rock's own height is forced to 0, whatever y the caller passed.
		position.y = 0;

		transform.position = position;
	}

	public void deactivate() {
		gameObject.SetActive(false);
		shadow.gameObject.SetActive(false);
		rockSprite.gameObject.SetActive(false);
	}

}
