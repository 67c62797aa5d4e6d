/*
 * Manages skull markers. Each one is shown with activateSkull, which places it, sets its colour
 * type and plays a falling clip on both the main and mirrored animators. For free skulls it also
 * pops in the ribbons. activateSkull registers the skull in a shared static list and bumps a
 * shared counter. About 1.2 s after activation, Update switches both animators to the matching
 * shine clip, once. deactivateSkull unregisters and destroys the skull. clearSkulls empties the
 * list but leaves totalSkulls unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skull : MonoBehaviour {

	/// <summary>
	/// Counts activations; neither clearSkulls nor deactivateSkull lowers it.
	/// </summary>
	public static int totalSkulls = 0;

	private static List<Skull> _skulls = new List<Skull>();
	public static Skull[] skulls {
		get {
			// Returns a copy, so callers can deactivate skulls while looping over the result
			// without altering the array they iterate.
			return _skulls.ToArray();
		}
	}

	public static void clearSkulls() {
		_skulls.Clear();
	}

	public tk2dSprite skullSprite;

	public tk2dSprite ribbonSprite;

	public tk2dSprite mirror_skullSprite;
	public tk2dSprite mirror_ribbonSprite;

	public tk2dSpriteAnimator skullSpriteAnimator;
	public tk2dSpriteAnimator mirror_skullSpriteAnimator;
	
	public AnimationCurve popAnimation;

	[HideInInspector]
	public PorcupineType porcupineType = PorcupineType.None;

	[HideInInspector]
	public bool isFree;

	/// <summary>
	/// Seconds until the shine clip starts; 0 or less means no shine is pending.
	/// </summary>
	private float elapsedTimeStartReflect;

	void Awake () {

	}

	void Start () {

	}

	void Update () {
		// The shine fires once. Afterwards the value sits at or below 0, so this block is skipped
		// until activateSkull sets it to 1.2 again.
		if (elapsedTimeStartReflect > 0) {
			elapsedTimeStartReflect-=Time.deltaTime;
			if (elapsedTimeStartReflect <= 0) {
				// Both animators always receive the same clip, so the mirrored copy stays in step
				// with the main one.
				switch (porcupineType) {
				case PorcupineType.Yellow:
					skullSpriteAnimator.Play("SkullYellowShine");
					mirror_skullSpriteAnimator.Play("SkullYellowShine");
					break;
				case PorcupineType.Blue:
					skullSpriteAnimator.Play("SkullBlueShine");
					mirror_skullSpriteAnimator.Play("SkullBlueShine");
					break;
				case PorcupineType.Green:
					skullSpriteAnimator.Play("SkullGreenShine");
					mirror_skullSpriteAnimator.Play("SkullGreenShine");
					break;
				case PorcupineType.Red:
					skullSpriteAnimator.Play("SkullRedShine");
					mirror_skullSpriteAnimator.Play("SkullRedShine");
					break;
				case PorcupineType.Orange:
					skullSpriteAnimator.Play("SkullOrangeShine");
					mirror_skullSpriteAnimator.Play("SkullOrangeShine");
					break;
				case PorcupineType.Pink:
					skullSpriteAnimator.Play("SkullPinkShine");
					mirror_skullSpriteAnimator.Play("SkullPinkShine");
					break;
				case PorcupineType.None:
					skullSpriteAnimator.Play("SkullGrayShine");
					mirror_skullSpriteAnimator.Play("SkullGrayShine");
					break;
				}
			}
		}
	}

	public void activateSkull(Vector3 position, PorcupineType type, bool isFree) {
		this.isFree = isFree;
		if (isFree) {
			// Each ribbon pops from zero scale over 0.2 s after a 0.3 s delay. The mirror ribbon
			// targets y = -1, so it ends flipped vertically.
			TweenScale ts = TweenScale.Begin(ribbonSprite.gameObject, 0.2f, new Vector3(1, 1, 1));
			ts.from = new Vector3(0, 0, 1);
			ts.delay = 0.3f;
			ts.animationCurve = popAnimation;
			ts = TweenScale.Begin(mirror_ribbonSprite.gameObject, 0.2f, new Vector3(1, -1, 1));
			ts.from = new Vector3(0, 0, 1);
			ts.delay = 0.3f;
			ts.animationCurve = popAnimation;
		}

		// Incremented on every call, including repeat activations of the same skull.
		totalSkulls++;
		position.y = 0.2f;
		transform.position = position;
		porcupineType = type;
		switch (type) {
		case PorcupineType.Yellow:
			skullSpriteAnimator.Play("SkullYellowFalling");
			mirror_skullSpriteAnimator.Play("SkullYellowFalling");
			break;
		case PorcupineType.Blue:
			skullSpriteAnimator.Play("SkullBlueFalling");
			mirror_skullSpriteAnimator.Play("SkullBlueFalling");
			break;
		case PorcupineType.Green:
			skullSpriteAnimator.Play("SkullGreenFalling");
			mirror_skullSpriteAnimator.Play("SkullGreenFalling");
			break;
		case PorcupineType.Red:
			skullSpriteAnimator.Play("SkullRedFalling");
			mirror_skullSpriteAnimator.Play("SkullRedFalling");
			break;
		case PorcupineType.Orange:
			skullSpriteAnimator.Play("SkullOrangeFalling");
			mirror_skullSpriteAnimator.Play("SkullOrangeFalling");
			break;
		case PorcupineType.Pink:
			skullSpriteAnimator.Play("SkullPinkFalling");
			mirror_skullSpriteAnimator.Play("SkullPinkFalling");
			break;
		case PorcupineType.None:
			skullSpriteAnimator.Play("SkullGrayFalling");
			mirror_skullSpriteAnimator.Play("SkullGrayFalling");
			break;
		}

		// Starts the 1.2 s countdown that Update uses to switch from the falling clip to the shine
		// clip.
		elapsedTimeStartReflect = 1.2f;
        // Calling this twice on one skull adds it to the list twice, while List.Remove in
        // deactivateSkull takes out only the first entry.
        _skulls.Add(this);
    }

	public void deactivateSkull() {
        _skulls.Remove(this);
        // The skull leaves the list first, so the skulls array never returns an entry for a
        // destroyed object.
        Destroy(gameObject);
    }


}
