using UnityEngine;

public class TrailController : MonoBehaviour {

	private float killTimer;

	// Once killed, the trail stays where it is for a moment to fade out, then goes
	void Update () {
		if (killTimer > 0) {
			killTimer -= Time.deltaTime;
			if (killTimer <= 0) {
				Destroy(gameObject);
			}
		}
	}

	public void kill () {
		killTimer = 0.3f;
	}
}
