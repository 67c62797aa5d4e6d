using UnityEngine;

public class Spotlight : MonoBehaviour {

	private Player player;
	private float timer;

	// Follows the player on the ground plane until its time is over
	void Update () {
		transform.position = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
		timer -= Time.deltaTime;
		if (timer <= 0) {
			reset();
		}
	}

	public void play (Player player, float seconds) {
		this.player = player;
		timer = seconds;
		gameObject.SetActive(true);
	}

	public void reset () {
		player = null;
		timer = 0;
		gameObject.SetActive(false);
	}
}
