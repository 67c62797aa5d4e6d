/*
 * Shakes the Shake components on this object and its children and plays a matching crowd sound for
 * four game events, reached through a static instance. Combo and fast-wolverine deaths always
 * shake for 4 seconds. Close calls and self kills shake for 2 seconds, and only while no shake is
 * pending, so they never cut into a running one.
 */
using UnityEngine;

public class BackgroundWolverines : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before this object wakes or after
	/// it is destroyed.
	/// </summary>
	static BackgroundWolverines _instance = null;
    public static BackgroundWolverines Instance{
        get{
            return _instance;
        }
    }
    
    void Awake(){
        _instance = this;
    }

	bool isShaking;
	float delayNextShakeTimer;
	/// <summary>
	/// Extra cooldown added to each shake's length: a 2 second close call blocks the next close
	/// call or self kill for 3 seconds.
	/// </summary>
	float delayNextShake = 1f;

	void Start () {
	
	}

	void OnDestroy(){
        _instance = null;
    }
	
	void Update () {
	
		if( isShaking ){
			delayNextShakeTimer -= Time.deltaTime;
			if( delayNextShakeTimer <= 0 ){
				isShaking = false;
			}
		}
	}

	public void shakeCombo(){

		float shakeTime = 4;

		SoundManager.Instance.playCrowdCombo();
		Shake[] shakes = GetComponentsInChildren<Shake>();
		for (int i = 0; i < shakes.Length; i++) {
			shakes[i].shake(shakeTime);
		}
		isShaking = true;
		delayNextShakeTimer = shakeTime + delayNextShake;
	}

	public void shakeCloseCall(){
		if( !isShaking ){

			float shakeTime = 2;

			SoundManager.Instance.playCrowdCloseCall();
			Shake[] shakes = GetComponentsInChildren<Shake>();
			for (int i = 0; i < shakes.Length; i++) {
				shakes[i].shake(shakeTime);
			}
			isShaking = true;
			delayNextShakeTimer = shakeTime + delayNextShake;
		}

	}

	public void shakeFastWolvDeath(){
		float shakeTime = 4;
		SoundManager.Instance.playCrowdFastWolvDeath();
		Shake[] shakes = GetComponentsInChildren<Shake>();
		for (int i = 0; i < shakes.Length; i++) {
			shakes[i].shake(shakeTime);
		}
		isShaking = true;
		delayNextShakeTimer = shakeTime + delayNextShake;
	}

	public void shakeSelfKill(){
		if( !isShaking ){

			float shakeTime = 2;

			SoundManager.Instance.playCrowdSelfKill();
			Shake[] shakes = GetComponentsInChildren<Shake>();
			for (int i = 0; i < shakes.Length; i++) {
				shakes[i].shake(shakeTime);
			}
			isShaking = true;
			delayNextShakeTimer = shakeTime + delayNextShake;
		}

	}
}
