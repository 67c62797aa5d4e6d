/*
 * Repeatedly hides and shows a target: it stays visible for blinkDelay seconds and hidden for
 * blinkStay seconds.
 */
using UnityEngine;

public class Blinking : MonoBehaviour {

	public GameObject target;

	float blinkTimer;

	public float blinkDelay = 5;
    public float blinkStay = 5;

	void Start () {
		blinkTimer = blinkDelay == 0 ? blinkStay : blinkDelay;
	}
	
	void Update () {

		if( blinkTimer > 0 ){

			blinkTimer -= Time.deltaTime;

			if( blinkTimer <= 0 ){

				if( target.activeInHierarchy && blinkDelay != 0 ){
					target.SetActive(false);
					blinkTimer = blinkStay;
				}else{
					if( blinkStay != 0 ){
						target.SetActive(true);
						blinkTimer = blinkDelay;
						// With blinkDelay 0 the target is shown once after blinkStay seconds, and
						// the component then switches itself off.
						if( blinkDelay == 0 ){
							enabled = false;
						}
					}
				}
			}
		}
	}
}
