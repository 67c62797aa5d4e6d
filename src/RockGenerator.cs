/*
 * Drops waves of rocks from a fixed pool onto random open spots in the arena. Each wave is
 * announced by an earthquake sound and then a camera shake. Start sets wave sizes and delays from
 * the game mode, builds the pool and schedules the first wave. FixedUpdate counts down three
 * timers and, when the rock timer runs out, places one rock before scheduling the next rock or the
 * next wave.
 */
using UnityEngine;

public class RockGenerator : MonoBehaviour {

	public GameObject rockPrefab;

	private Rock[] rockPool;

	private int minNumberRockCount = 14;
	private int maxNumberRockCount = 18;
	private float minDelayRocks = 15f;
	private float maxDelayRocks = 45f;

	private float rockTimer;
	private float earthquakeTimer;
	private float earthquakeShakeTimer;

	public int numberOfRocks = 10;

	private int rockCount;

	public static RockGenerator Instance{
		get{return _instance;}
	}
	private static RockGenerator _instance = null;


	// Use this for initialization
	void Awake () {
		_instance = this;
	}

	void Start () {

		// Singleplayer gets smaller, rarer waves. The field initialisers only hold until Start
		// overwrites them here, before the pool and the first wave are set up.
		if (UIManager.mode == GameMode.Singleplayer) {
			minNumberRockCount = 4;
			maxNumberRockCount = 7;
			minDelayRocks = 45f;
			maxDelayRocks = 60f;
		} else {
			minNumberRockCount = 14;
			maxNumberRockCount = 18;
			minDelayRocks = 15f;
			maxDelayRocks = 45f;
		}

		createRocks ();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (earthquakeTimer > 0) {
			earthquakeTimer -= Time.deltaTime;
			if(earthquakeTimer <= 0){
				SoundManager.Instance.playCavernEarthquake();
			}
		}
		if (earthquakeShakeTimer > 0) {
			earthquakeShakeTimer -= Time.deltaTime;
			if(earthquakeShakeTimer <= 0){
				CameraShake.Instance.shake(Vector3.forward, 0.1f, 7f);
			}
		}
		// A timer only counts while it is positive, so a timer at zero stays idle until nextWave
		// sets it again.
		if (rockTimer > 0) {
			rockTimer -= Time.deltaTime;
			if(rockTimer <= 0){

				Vector3 pos = Vector3.zero;
				Vector3 rayPos = pos;
				RaycastHit hit;
				// Retries random points in x -11..11, z -8..8 until an upward sphere cast of
				// radius 1 from y = -20 hits nothing, or hits something not tagged Obstacle or
				// Wood.
				do{
					pos.x = Random.Range(-11f, 11f);
					pos.y = 0f;
					pos.z = Random.Range(-8f, 8f);
					rayPos = pos;
					rayPos.y = -20f;
					Physics.SphereCast (rayPos, 1f, Vector3.up, out hit, 100f);
				} while(hit.collider != null && (hit.collider.CompareTag("Obstacle") || hit.collider.CompareTag("Wood")));
				
				activate(pos);
				rockCount--;
				if(rockCount <= 0){
					nextWave();
				}else{
					// Rocks within one wave follow each other 0.3 to 0.6 s apart.
					rockTimer = Random.Range(0.3f, 0.6f);
				}
			}
		}
	}

	/// <summary>
	/// Takes the first inactive rock in the pool. If every rock is active, nothing appears for this
	/// tick.
	/// </summary>
	private void activate(Vector3 position){
		for (int i = 0; i < rockPool.Length; i++) {
			if(!rockPool[i].gameObject.activeInHierarchy){
				rockPool[i].activate(position);
				break;
			}
		}
	}

	private void createRocks(){
		rockPool = new Rock[numberOfRocks];
		for (int i = 0; i < numberOfRocks; i++) {
			GameObject prefabCopy = (GameObject)Instantiate(rockPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			rockPool[i] = prefabCopy.GetComponent<Rock>();
			rockPool[i].transform.parent = transform;
			rockPool[i].deactivate();
		}
		nextWave ();
	}

	private void nextWave(){
		rockTimer = Random.Range(minDelayRocks, maxDelayRocks);
		
		// Integer Random.Range excludes the maximum, so a wave holds 4 to 6 rocks in singleplayer
		// and 14 to 17 otherwise.
		rockCount = Random.Range(minNumberRockCount, maxNumberRockCount);

		// With a 20 s delay, the earthquake sound plays after 11 s and the shake after 13 s, that
		// is 9 and 7 s before the first rock.
		earthquakeTimer = rockTimer - 9f;
		earthquakeShakeTimer = rockTimer - 7f;
	}

	public void reset(){
		CameraShake.Instance.stop();
		
		// Builds the pool only if it does not exist yet. createRocks also schedules a wave.
		if (rockPool != null && rockPool.Length > 0) {
			for (int i = 0; i < rockPool.Length; i++) {
				rockPool[i].deactivate();
			}
			nextWave();
		} else {
			createRocks();
		}
	}
}
