/*
 * Shakes its object around a rest position: shake sets the direction, amount and duration and
 * starts the timer, Update swaps sides each frame with an offset shrinking as time runs out, and
 * stop or the timer's end restores the rest position.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public static CameraShake Instance {
		get { return _instance; }
	}
	private static CameraShake _instance = null;

	private Vector3 restPosition;
	private Vector3 direction;
	private float amount;
	private float duration;
	private float timer;

	void Awake () {
		_instance = this;
	}

	void OnDestroy () {
		_instance = null;
	}

	// Moves the camera to and fro along the direction, the offset fading out over the duration
	void Update () {
		if (timer > 0) {
			timer -= Time.deltaTime;
			if (timer > 0) {
				float side = Time.frameCount % 2 == 0 ? 1f : -1f;
				// With amount 0.2 and duration 0.2, at timer 0.1 the offset is 0.1 along the
				// direction, on alternating sides each frame.
				transform.localPosition = restPosition + direction * (side * amount * timer / duration);
			} else {
				transform.localPosition = restPosition;
			}
		}
	}

	public void shake (Vector3 direction, float amount = 0.2f, float duration = 0.2f) {
		// Only a shake starting from rest records the position, so a shake begun mid-shake keeps
		// the true rest position and does not take the displaced one.
		if (timer <= 0) {
			restPosition = transform.localPosition;
		}
		this.direction = direction;
		this.amount = amount;
		this.duration = duration;
		timer = duration;
	}

	public void stop () {
		if (timer > 0) {
			timer = 0;
			transform.localPosition = restPosition;
		}
	}
}
