/*
 * Calling play shows the object for 0.15 seconds with a sound; Update, running only while the
 * object is active, hides it through reset.
 */
using UnityEngine;

public class Flash : MonoBehaviour {

	private float timer;

	void Update () {
		timer -= Time.deltaTime;
		if (timer <= 0) {
			reset();
		}
	}

	public void play () {
		timer = 0.15f;
		gameObject.SetActive(true);
		SoundManager.Instance.playCombo03Flash();
	}

	public void reset () {
		timer = 0;
		gameObject.SetActive(false);
	}
}
