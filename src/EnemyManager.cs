/*
 * Keeps five pools of enemies that are built once at start. On a repeating timer it activates one
 * pooled enemy at a random door, as long as the live count is under a cap. Update counts the timer
 * down and queues generateEnemy through Invoke, sometimes twice with a 1.5 second gap.
 * generateEnemy tries shield, fast, helmet and charge in that order, each gated by a cooldown, a
 * live limit and a chance roll, and falls back to a minion. The counters and cooldowns it reads
 * are statics on Enemy, which reset sets before the pools exist. A separate countdown holds back
 * the first fast enemy until the arena is nearly empty.
 */
using UnityEngine;
using System;

public class EnemyManager : MonoBehaviour {

	//------------------------------------//
	//            CONFIG FIELDS           //
	//------------------------------------//
	
	public GameObject[] enemyPrefab;
	
	/// <summary>
	/// Door transforms. getNextDoor picks an index into this array and, when there are two or more
	/// doors, never picks the same door twice in a row.
	/// </summary>
	public Transform[] enemySpawnPoints;
	
	
	//------------------------------------//
	//         HIDE INSPECTOR FIELDS      //
	//------------------------------------//
	
	[HideInInspector]
	public int maxEnemies          = 10;
	
	[HideInInspector]
	public int maxNumberShields    = 2;
	
	[HideInInspector]
	public int maxNumberHelmets    = 2;
	
	[HideInInspector]
	public int maxNumberFasts      = 1;
	
	[HideInInspector]
	public int maxNumberCharges    = 1;
	
	
	/// <summary>
	/// Each spawn tick rolls 0 to 99 and gets a second enemy when the roll is above this
	/// value. At 100 the roll can never pass, so doubles come from moreEnemiesSkipped alone.
	/// </summary>
	[HideInInspector]
	public int probabilityMoreEnemies = 100;
	

	//------------------------------------//
	//       PRIVATE AND PUBLIC FIELDS    //
	//------------------------------------//

	private Minion[] minionPool;
	private Fast[] fastPool;
	private Shield[] shieldPool;
	private Helmet[] helmetPool;
	private Charge[] chargePool;

	/// <summary>
	/// Pool sizes in the order minion, shield, fast, helmet, charge. This is the same order in
	/// which Start reads enemyPrefab.
	/// </summary>
	public int[] numberOfEnemies = new int[5];

	/// <summary>
	/// Seconds between spawn ticks. generateEnemy lowers it in 0.5 steps down to a floor of 1.5,
	/// which takes seven steps from 5.0.
	/// </summary>
	private float enemyDelay   = 5.0f;
	
	/// <summary>
	/// Both lastDoor and lastMinionIndex start at -1, which matches no index, so the first door
	/// pick and the first minion pick are unrestricted.
	/// </summary>
	private int lastDoor       = -1;
	private int lastMinionIndex = -1;
	
	private bool isGameOver    = false;
	private float enemyTimer   = 0f;
	
	private int currentEnemy = 0;
	
	
	
	/// <summary>
	/// While positive, this counts down to the deferred first fast enemy that generateEnemy arms.
	/// </summary>
	private float firstFastWaitTimer  = 0f;
		
	
	/// <summary>
	/// Counts spawn ticks in a row that produced a single enemy. Once it passes 2, the next tick
	/// spawns two and the count starts over.
	/// </summary>
	private int moreEnemiesSkipped    = 0;

	//------------------------------------//
	//      SINGLETON SETUP               //
	//------------------------------------//

	private static EnemyManager _instance = null;
	public static EnemyManager Instance {
		get { return _instance; }
	
	}
	
	/// <summary>
	/// The last Awake wins: each new EnemyManager replaces the static reference, and OnDestroy
	/// clears it.
	/// </summary>
	void Awake() {
		_instance = this;
	}
	
	void OnDestroy() {
		_instance = null;
	}

	//------------------------------------//	
	//          BUILT IN METHODS          //
	//------------------------------------//
	
	void Start () {
		// reset runs first so the Enemy statics and caps are set before any pooled enemy is
		// created or spawned.
		reset();
		
		if(numberOfEnemies.Length > 0) {
			minionPool = new Minion[numberOfEnemies[0]];
			for(int i = 0; i < numberOfEnemies[0]; i++) {
				// Each instance is parented under this manager. The pool keeps the component found
				// on the instance or its children, then moves it to (0, 0.5, 0) and deactivates it
				// so generateEnemy treats it as free.
				GameObject obj  = (GameObject)Instantiate(enemyPrefab[0], new Vector3(0,0.5f,0), Quaternion.identity);
				
				//organize the hierarchy
				obj.transform.parent = transform;
				
				minionPool[i] = obj.GetComponentInChildren(typeof(Minion)) as Minion;
				minionPool[i].transform.position = new Vector3(0,0.5f,0);
				minionPool[i].gameObject.SetActive(false);
			}
			
			shieldPool = new Shield[numberOfEnemies[1]];
			for(int i = 0; i < numberOfEnemies[1]; i++) {
				GameObject obj  = (GameObject)Instantiate(enemyPrefab[1], new Vector3(0,0.5f,0), Quaternion.identity);
				
				//organize the hierarchy
				obj.transform.parent = transform;
				
				shieldPool[i] = obj.GetComponentInChildren(typeof(Shield)) as Shield;
				shieldPool[i].transform.position = new Vector3(0,0.5f,0);
				shieldPool[i].gameObject.SetActive(false);
			}
			
			fastPool = new Fast[numberOfEnemies[2]];
			for(int i = 0; i < numberOfEnemies[2]; i++) {
				GameObject obj  = (GameObject)Instantiate(enemyPrefab[2], new Vector3(0,0.5f,0), Quaternion.identity);
				
				//organize the hierarchy
				obj.transform.parent = transform;
				
				fastPool[i] = obj.GetComponentInChildren(typeof(Fast)) as Fast;
				fastPool[i].transform.position = new Vector3(0,0.5f,0);
				fastPool[i].gameObject.SetActive(false);
			}
			
			helmetPool = new Helmet[numberOfEnemies[3]];
			for(int i = 0; i < numberOfEnemies[3]; i++) {
				GameObject obj  = (GameObject)Instantiate(enemyPrefab[3], new Vector3(0,0.5f,0), Quaternion.identity);
				
				//organize the hierarchy
				obj.transform.parent = transform;
				
				helmetPool[i] = obj.GetComponentInChildren(typeof(Helmet)) as Helmet;
				helmetPool[i].transform.position = new Vector3(0,0.5f,0);
				helmetPool[i].gameObject.SetActive(false);
			}
			
			chargePool = new Charge[numberOfEnemies[4]];
			for(int i = 0; i < numberOfEnemies[4]; i++) {
				GameObject obj  = (GameObject)Instantiate(enemyPrefab[4], new Vector3(0,0.5f,0), Quaternion.identity);
				
				//organize the hierarchy
				obj.transform.parent = transform;
				
				chargePool[i] = obj.GetComponentInChildren(typeof(Charge)) as Charge;
				chargePool[i].transform.position = new Vector3(0,0.5f,0);
				chargePool[i].gameObject.SetActive(false);
			}
		}
		// The first spawn tick comes one second after start instead of after the full enemyDelay.
		enemyTimer = 1;//some delay
	}
	
	
	
	void Update () {
	
		// A timeScale of 0 freezes both countdowns, and after endGame no further spawns are
		// queued.
		if(!isGameOver && Time.timeScale > 0) {
			
			//////////////////////////////////
			//Timer to spawn new enemies
			//////////////////////////////////
        	if(enemyTimer > 0) {
	        	enemyTimer -= Time.deltaTime;
	        }
	        if(enemyTimer <= 0) {
	        	int numberOfSpawns = 1;
	        	// moreEnemiesSkipped starts at 0 and probabilityMoreEnemies at 100. While it is 100,
	        	// ticks one to three raise the count to 3, then the fourth tick spawns two and resets
	        	// it, so one tick in four doubles up.
	        	int probability = UnityEngine.Random.Range(0,100);
	        	//extra, if the wait is too big and happened many times in a row, spawn 2 enemies at once
	        	
	        	//spawn 2 in sequence
	        	if(probability > probabilityMoreEnemies || moreEnemiesSkipped > 2) {
	        		//spawn 2
	        		numberOfSpawns = 2;
	        		moreEnemiesSkipped = 0;
	        	}
	        	else
	        		moreEnemiesSkipped++;
	        
	        	for(int i = 0; i < numberOfSpawns; i++) {
		        	// The second enemy of a double tick is invoked 1.5 seconds after the first, so
		        	// the two do not appear together.
		        	float delay = 1.5f * i;
		        	// generateEnemy restarts enemyTimer from enemyDelay itself, so the next tick
		        	// is timed from the moment of the spawn.
		        	Invoke("generateEnemy", delay);
		        }
	        }
        	
        	//count delay to enable fast
        	if(firstFastWaitTimer > 0) {
        		firstFastWaitTimer -= Time.deltaTime;
        		if(firstFastWaitTimer <= 0) {
        		
					// When the wait expires with at most one enemy alive, the fast enemy spawns at
					// a random door. Otherwise the wait grows by one second and the spawn timer is
					// pushed back, and this repeats until the arena thins out.
					if(Enemy.totalEnemiesAlive <= 1) {
	        			enemyTimer = enemyDelay ;//wait some
						spawnFastEnemy(Vector3.zero);
					}
					else {
						firstFastWaitTimer = 1.0f;//extend one more second
						enemyTimer = enemyDelay ;//wait some
						Debug.Log("Fast Enemy Delay Extended");
					}
        		}
        	}
	    }
    }

	//------------------------------------//
	//          PRIVATE METHODS           //
	//------------------------------------//
	
	private int getNextDoor() {
		// Rerolls until the index differs from lastDoor. With a single door the loop condition
		// fails, so index 0 is returned every time.
		int rnd;
		do {
			rnd = UnityEngine.Random.Range(0,enemySpawnPoints.Length);
		}while(rnd == lastDoor && enemySpawnPoints.Length > 1);
		lastDoor = rnd;
		return rnd;
	}
	
	/// <summary>
	/// Runs once per queued tick. Types are tried in a fixed order, and the first type whose roll
	/// passes sets spawned, which blocks all later types. A type whose roll fails still lets the
	/// later types try. Whatever happens, enemyTimer restarts from enemyDelay at the end.
	/// </summary>
	private void generateEnemy() {
		
		bool spawned = false;
		
		// Nothing spawns while the alive count is at maxEnemies, but the timer still restarts
		// below.
		if(Enemy.totalEnemiesAlive < maxEnemies) {
		

			//=============================//
			//      SELECT A DOOR          //
			//=============================//
			currentEnemy++;
			int doorIID = getNextDoor();
			
			Vector3 position = enemySpawnPoints[doorIID].position;
			
			float rnd        = 0f;
			

			//=============================//
			//    SPAWN SHIELD PORCUPINE   //
			//    30%                      //
			//=============================//
			if((Enemy.shieldCooldown <= 0) && 
				(Enemy.totalShieldAlive < maxNumberShields) &&
				(Enemy.totalShieldAlive < shieldPool.Length) && 
				!spawned) {
				rnd = UnityEngine.Random.Range(0,100);
					
					
				// A roll below 30 out of 0 to 99 is a 30 percent chance. Once
				// Enemy.totalShieldSkipped exceeds 4, the roll is bypassed. Activating a shield
				// sets its cooldown to 2.
				if(rnd < 30 || Enemy.totalShieldSkipped > 4) {//30 percent chance
					spawned = true;
					
					
					//instantiate shield enimy to this wall
					for(int i = 0; i < shieldPool.Length; i++) {
						
						if(!shieldPool[i].gameObject.activeInHierarchy) {
							shieldPool[i].activate(position);
							
							Enemy.shieldCooldown = 2;
							break;
						}
					}
				}
			}
			
			//=============================//
			//     SPAWN FAST PORCUPINE    //
			//     20% CHANCE & COOLDOWN   //
			//=============================//
			if((Enemy.fastCooldown <= 0) && 
			   (Enemy.totalFastAlive < maxNumberFasts) &&
			   (Enemy.totalFastAlive < fastPool.Length) && 
			   !spawned) {
			   	
				rnd = UnityEngine.Random.Range(0,100);
				
				if(rnd < 20 || Enemy.totalFastSkipped > 4) {//20 percent chance //always eventualy spawn
					spawned = true;
					
					Debug.Log("Spawn Fast Enemy Started");
					
					//instantiate fast enimy to this wall
					
					//check if it had been not created
					if(Enemy.totalFastCreated == 0 && Enemy.totalEnemiesAlive > 1) {
						// If this is the first fast enemy and more than one enemy is alive, it is
						// deferred. A 5 second wait is armed and maxEnemies drops to 1, so nothing
						// else spawns while any enemy lives, and Update spawns the fast enemy
						// later.
						firstFastWaitTimer = 5.0f;
						maxEnemies = 1;
						
						Debug.Log("Fast Delay Started");
					}
					else {
						spawnFastEnemy(position);
					}
				}
			}
			
			//=============================//
			//    SPAWN HELMET PORCUPINE   //
			//    30%                      //
			//=============================//
			if((Enemy.helmetCooldown <= 0) && 
			   (Enemy.totalHelmetAlive < maxNumberHelmets) &&
			   (Enemy.totalHelmetAlive < helmetPool.Length) && 
			   !spawned) {
			   	
				rnd = UnityEngine.Random.Range(0,100);
				
				
				if(rnd < 30 || Enemy.totalHelmetSkipped > 4) {//30 percent chance
					spawned = true;
					
					
					//instantiate helmet enimy to this wall
					for(int i = 0; i < helmetPool.Length; i++) {
						
						if(!helmetPool[i].gameObject.activeInHierarchy) {
							helmetPool[i].activate(position);
							
							Enemy.helmetCooldown = 3;
							break;
						}
					}
				}
			}
			
			//=======================================//
			//     SPAWN CHARGE PORCUPINE (20%)      //
			//=======================================//
			if((Enemy.chargeCooldown <= 0) && 
				(Enemy.totalChargeAlive < maxNumberCharges) &&
				(Enemy.totalChargeAlive < chargePool.Length) && 
				!spawned) {
				rnd = UnityEngine.Random.Range(0,100);
				
				
				if(rnd < 20 || Enemy.totalChargeSkipped > 4) {//20 percent chance
					spawned = true;
				
					//instantiate charge enimy to this wall
					for(int i = 0; i < chargePool.Length; i++) {
						
						if(!chargePool[i].gameObject.activeInHierarchy) {
							chargePool[i].activate(position);
							break;
						}
					}
				}
			}

			//=============================//
			//    SPAWN MINION PORCUPINE   //
			//=============================//
			if(!spawned) {
				// Minions skip the index used last time, so if the only free minion is the one
				// just used, no minion is activated on this tick.
				for(int i = 0; i < minionPool.Length; i++) {
					
					if(!minionPool[i].gameObject.activeInHierarchy && 
					    i != lastMinionIndex) {
						lastMinionIndex = i;
						//instantiate minion enimy to this wall	
						minionPool[i].activate(position);
						break;
					}
				}
			}
		}
		
		//=============================//
		//     CLEAN LAST SPAWN DATA   //
		//=============================//
		
		//every 15 enemies, decrease time
		if(currentEnemy%15 == 0 && spawned) {
			// When currentEnemy is a multiple of 15 and spawned is set, the delay drops by half a
			// second, clamped at 1.5.
			enemyDelay -= 0.5f;
			if(enemyDelay < 1.5f)
				enemyDelay = 1.5f;
		}

		enemyTimer = enemyDelay;
    }
    
    /// <summary>
    /// Zeroes the shared Enemy counters and gives each special type a starting cooldown: shield 6,
    /// charge 10, helmet 16, fast 26. While a cooldown is positive that type is skipped. The caps
    /// go back to their defaults and maxEnemies to 1.
    /// </summary>
    private void reset() {
    	//time
		Enemy.totalEnemiesAlive    = 0;
		Enemy.totalEnemiesKilled   = 0;
		
		//How many created...
		Enemy.totalMinionsCreated   = 0;
		Enemy.totalShieldCreated    = 0;
		Enemy.totalHelmetCreated    = 0;
		Enemy.totalFastCreated      = 0;
		Enemy.totalChargeCreated    = 0;
		
		//How many are Alive...
		Enemy.totalMinionAlive   = 0;
		Enemy.totalShieldAlive   = 0;
		Enemy.totalFastAlive     = 0;
		Enemy.totalHelmetAlive   = 0;
		Enemy.totalChargeAlive   = 0;
		
		//How many should refrain of spawn
		Enemy.totalMinionSkipped   = 0;
		Enemy.totalShieldSkipped   = 0;
		Enemy.totalFastSkipped     = 0;
		Enemy.totalHelmetSkipped   = 0;
		Enemy.totalChargeSkipped   = 0;
		
		//Cooldown in spawn
		Enemy.minionCooldown = 0;
		Enemy.shieldCooldown = 6;
		Enemy.fastCooldown   = 26;
		Enemy.helmetCooldown = 16;
		Enemy.chargeCooldown = 10;
		
		
		//limites
		maxEnemies         = 1;
		
		currentEnemy       = 0;
		
		moreEnemiesSkipped = 0;
		
		
		maxNumberShields   = 2;
		maxNumberHelmets   = 2;
		maxNumberFasts     = 1;
		maxNumberCharges   = 1;
    }
	
	
	/// <summary>
	/// Stops all future spawn ticks and passes the player to every pooled minion, shield, fast and
	/// helmet through keepFollowing, whether the enemy is active or not.
	/// </summary>
	public void endGame(Player player) {
		isGameOver = true;
		CancelInvoke("generateEnemy");
	
		for(int i = 0; i < minionPool.Length; i++) {
			minionPool[i].keepFollowing(player);
		}
		for(int i = 0; i < shieldPool.Length; i++) {
			shieldPool[i].keepFollowing(player);
		}
		
		for(int i = 0; i < fastPool.Length; i++) {
			fastPool[i].keepFollowing(player);
		}
		
		for(int i = 0; i < helmetPool.Length; i++) {
			helmetPool[i].keepFollowing(player);
		}
	}

	/// <summary>
	/// Vector3.zero means no position was given, in which case a fresh door is chosen. After an
	/// activation the fast cooldown is set to 6. If every pooled fast enemy is active, nothing is
	/// activated.
	/// </summary>
	private void spawnFastEnemy(Vector3 position) {
		if(position == Vector3.zero) {
			int doorIID = getNextDoor();
			position = enemySpawnPoints[doorIID].position;
		}
					
		for(int i = 0; i < fastPool.Length; i++) {
			
			if(!fastPool[i].gameObject.activeInHierarchy) {
				fastPool[i].activate(position);
				Enemy.fastCooldown = 6;
				break;
			}
		}
		
		Debug.Log("Fast Enemy Spawn NOW!");
	}
}
