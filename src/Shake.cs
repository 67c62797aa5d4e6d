using UnityEngine;

public class Shake : MonoBehaviour {

	private Vector3 restPosition;
	private float timer;

	// The crowd member jumps along its own up axis while the timer runs
	void Update () {
		if (timer > 0) {
			timer -= Time.deltaTime;
			if (timer > 0) {
				transform.localPosition = restPosition + transform.localRotation * Vector3.up * (0.3f * Mathf.Abs(Mathf.Sin(timer * 12f)));
			} else {
				transform.localPosition = restPosition;
			}
		}
	}

	public void shake (float seconds) {
		if (timer <= 0) {
			restPosition = transform.localPosition;
		}
		timer = seconds;
	}
}
