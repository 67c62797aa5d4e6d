/*
 * A breakable stone picks one of two looks at start. hitStoneSpike counts hits with a 0.1 s
 * cooldown: the first hit swaps in a broken sprite, and the second turns the collider into a
 * trigger, shows fragments and hides the shadow. Once it is a trigger, Update fades it out over 4
 * s, then moves it away and deactivates it.
 */
using UnityEngine;

public class Stone : MonoBehaviour {

	[HideInInspector]
	public int hitCount;

	private tk2dSprite sprite;

	private tk2dSprite shadow;

	private float hitTimer;

	private int type = 1;

	private float alphaVelocity = 1f/4;
	private float alpha = 1;

	void Start () {
		collider.isTrigger = false;
		// Takes the second tk2dSprite in the hierarchy as the shadow, which assumes the stone's
		// own sprite comes first and a child sprite exists.
		shadow = GetComponentsInChildren<tk2dSprite>()[1];
		sprite = GetComponent<tk2dSprite>();

		chooseStoneSprite();
	}
	
	void Update () {
		if (collider.isTrigger && alpha > 0) {
			// At 1/4 per second, alpha goes from 1 to 0 in 4 s.
			alpha -= alphaVelocity*Time.deltaTime;
			sprite.color = new Color(1, 1, 1, alpha);
			if (alpha <= 0) {
				transform.position = new Vector3(20000, 0, 0);
				gameObject.SetActive(false);
			}
		}

		if (hitTimer > 0) {
			hitTimer -= Time.deltaTime;
		}
	}
	
	public void hitStoneSpike(Vector3 direction) {
		// Hits within 0.1 s of the last counted one are ignored entirely, with no particles, sound
		// or count.
		if (hitTimer <= 0) {
			hitTimer = 0.1f;

			ParticleManager.Instance.playStoneHit(new Vector3(transform.position.x, -3.5f, transform.position.z), direction);
			SoundManager.Instance.playStoneHit();
			hitCount += 1;
			if (hitCount == 1) {
				if (type == 1) {
					sprite.SetSprite("Pedra01_Quebrada");
				} else if (type == 2) {
					sprite.SetSprite("Pedra02_Quebrada");
				}
			} else if (hitCount >= 2) {
				// Later hits re-enter this branch and reapply the same fragment state, but they
				// still play particles and sound.
				collider.isTrigger = true;
				transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				sprite.SetSprite("stoneFragments");
				shadow.gameObject.SetActive(false);
			}
		}
	}

	private void chooseStoneSprite() {
		// Integer Random.Range excludes 100, so this gives 0 to 99, and each type is picked half
		// the time.
		int i = Random.Range(0, 100);
		if (i < 50) {
			type = 1;
			sprite.SetSprite("Pedra01");
		} else {
			type = 2;
			sprite.SetSprite("Pedra02");
		}
		transform.localScale = new Vector3(1, 1, 1);
		sprite.color = new Color(1, 1, 1, 1);
	}
}
