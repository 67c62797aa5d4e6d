/*
 * Moves a fired fragment along its forward direction each frame at its current velocity, and
 * resolves collisions by collider tag. Obstacles and players with charges make it bounce, enemies
 * and other players can be killed, wood stops it dead and stones deflect it. shoot() arms and
 * activates it. FixedUpdate checks the last 1.2 units of travel and keeps it inside a fixed arena
 * rectangle, and LateUpdate pins its height to 0. Once velocity is 0.3 or lower, Update calls
 * hide().
 */
using UnityEngine;

public class WeaponFrag : MonoBehaviour {

	[HideInInspector]
	public Weapon weapon;

	public float initialVelocity = 20;

	[HideInInspector]
	public float velocity = 20;

	/// <summary>
	/// Bounces allowed before braking: the first wall hit takes hitCount to 1 and bounces, and the
	/// second takes it to 2 and sets shouldStop.
	/// </summary>
	int maxHit = 1;
	int hitCount;

	/// <summary>
	/// Off for the first 0.2 seconds after shoot. Until then the shooter cannot be hit by their own
	/// fragment and close-call effects are skipped.
	/// </summary>
	bool isCloseCallEnabled;
	float closeCallEnableTimer;

	bool hitBigWolverine;
	bool shouldStop;

	void Start () {
	
	}
	
	void Update () {

		Vector3 direction = Vector3.zero;

		// Braking from 20 units per second at 70 per second reaches the 0.3 cutoff after about
		// 0.28 seconds.
		if( shouldStop ){
			if( hitBigWolverine ){
				velocity += -40*Time.deltaTime;
			}else{
				velocity += -70*Time.deltaTime;
			}
		}

		if( velocity > 0.3f ){
			direction = (transform.forward * velocity)*Time.deltaTime;
			transform.position += direction;
		} else {
			hide();
		}

		if( closeCallEnableTimer > 0 ){
			closeCallEnableTimer -= Time.deltaTime;
			if( closeCallEnableTimer <= 0 ){
				isCloseCallEnabled = true;
			}
		}
	}

	void FixedUpdate(){
		if( velocity > 0.3f){
			// The ray starts 1.2 units behind the fragment and ends at its current position, so it
			// covers the path just travelled instead of looking ahead.
			Ray ray = new Ray(transform.position - (transform.forward*1.2f), transform.forward);

			RaycastHit hit;
			if( Physics.Raycast(ray, out hit, 1.2f) ){
				if( !hit.collider.isTrigger ){

					if( hit.collider.CompareTag("Enemy") ){

						killEnemy(hit);

					}else if( hit.collider.CompareTag("Player") ){

						Player p = hit.rigidbody.GetComponent<Player>();

						if( p != null && !p.isDead && !p.isProtected ){

							// A player with multi-shot charges left deflects the fragment like a
							// wall, counting toward hitCount, instead of being killed.
							if( p.weapon.powerUpMultiShotCharges > 0 ){

								//Particles
								Vector3 particleSpawn = hit.point;
								particleSpawn.y = 10;
								ParticleManager.Instance.playWallHit(particleSpawn, hit.normal);

								hitCount ++;
								if( hitCount > maxHit ){
									SoundManager.Instance.playSpikeHitWall();
									shouldStop = true;
								}else{
									SoundManager.Instance.playSpikeBounce();
								}

								Vector3 finalDirection = Vector3.Reflect(transform.forward, hit.normal );
								finalDirection.y = 0;
						
								transform.position = hit.point + (1.2f * finalDirection.normalized);
								transform.forward = finalDirection.normalized;

							}else if( weapon.player != p || isCloseCallEnabled ){

								Vector3 spawnBlood = hit.collider.transform.position + (transform.forward * 2f);
								spawnBlood.y = 0;
								ParticleManager.Instance.playBlood( spawnBlood, transform.forward );

								// Kills are credited only when the victim's input index differs
								// from the shooter's. Self hits, possible only once close calls
								// are enabled, raise the shared self-kill total instead.
								if( weapon.player.input.index != p.input.index ){
									weapon.player.kills++;
								}

								if( weapon.player == p ){
									SoundManager.Instance.playPlayerSelfKill();
									Player.totalSelfKills ++;
								}

								CameraShake.Instance.shake(transform.forward);
								
								p.killPlayerByWeapon(transform.forward, weapon.player);

							}
						}

					}else if( hit.collider.CompareTag("Obstacle") ){
					
						//Particles
						Vector3 particleSpawn = hit.point;
						particleSpawn.y = 10;
						ParticleManager.Instance.playWallHit(particleSpawn, hit.normal);

						hitCount ++;
						if( hitCount > maxHit ){
							SoundManager.Instance.playSpikeHitWall();
							shouldStop = true;
						}else{
							SoundManager.Instance.playSpikeBounce();
						}

						Vector3 finalDirection = Vector3.Reflect(transform.forward, hit.normal );
						finalDirection.y = 0;
						
						transform.position = hit.point + (1.2f * finalDirection.normalized);
						transform.forward = finalDirection.normalized;

					}else if( hit.collider.CompareTag("Wood") ){

						Weapon.totalWoodHits ++;

						// Zero velocity makes the next Update call hide(), so a wood hit ends the
						// flight right after its sound and particles.
						velocity = 0;
						SoundManager.Instance.playSpikeWood();

						Vector3 newPos = transform.position;
						newPos.x = hit.point.x;
						newPos.z = hit.point.z;
						transform.position = newPos;

						Vector3 particleSpawn = hit.point;
						particleSpawn.y = 10f;
						ParticleManager.Instance.playWoodHit(particleSpawn, Quaternion.Euler(0, transform.eulerAngles.y-180 , 270));

					}else if( hit.collider.CompareTag("Stone") ){

						Stone s = hit.collider.GetComponent<Stone>();
						// Stones deflect the fragment and start braking at once, whatever hitCount
						// is.
						s.hitStoneSpike(transform.forward);

						Vector3 finalDirection = Vector3.Reflect(transform.forward, hit.normal );
						finalDirection.y = 0;


						transform.position = hit.point + (1.2f * finalDirection.normalized);
						transform.forward = finalDirection.normalized;

						SoundManager.Instance.playSpikeBounce();

						shouldStop = true;

					}
				}
			}
		}

		//Check si la espinita choca con las paredes
		if( transform.forward.x < 0 ){
			// Each wall is checked only while the fragment heads toward it, so one already
			// reflected back inward is not bounced again. Example: at x -13.4 heading (-0.6, 0,
			// 0.8), it reflects to (0.6, 0, 0.8) and restarts at x -13.1 + 0.72 = -12.38.
			if( transform.position.x < -13.1f ){

				//Particles
				Vector3 particleSpawn = transform.position;
				particleSpawn.x = -13.1f;
				particleSpawn.y = 10;
				ParticleManager.Instance.playWallHit(particleSpawn, Vector3.right);

				hitCount ++;
				if( hitCount > maxHit ){
					SoundManager.Instance.playSpikeHitWall();
					shouldStop = true;
				}else{
					SoundManager.Instance.playSpikeBounce();
				}

				Vector3 finalDirection = Vector3.Reflect(transform.forward, Vector3.right );
				finalDirection.y = 0;
						
				// particleSpawn still has y 10 here, so the fragment sits at that height until
				// LateUpdate sets y back to 0.
				transform.position = particleSpawn + (1.2f * finalDirection.normalized);
				transform.forward = finalDirection.normalized;

			}
		}

		if( transform.forward.x > 0 ){
			if( transform.position.x > 13.1f ){

				//Particles
				Vector3 particleSpawn = transform.position;
				particleSpawn.x = 13.1f;
				particleSpawn.y = 10;
				ParticleManager.Instance.playWallHit(particleSpawn, Vector3.left);

				hitCount ++;
				if( hitCount > maxHit ){
					SoundManager.Instance.playSpikeHitWall();
					shouldStop = true;
				}else{
					SoundManager.Instance.playSpikeBounce();
				}

				Vector3 finalDirection = Vector3.Reflect(transform.forward, Vector3.left );
				finalDirection.y = 0;
						
				transform.position = particleSpawn + (1.2f * finalDirection.normalized);
				transform.forward = finalDirection.normalized;

			}
		}

		if( transform.forward.z < 0 ){
			if( transform.position.z < -9.3f ){

				//Particles
				Vector3 particleSpawn = transform.position;
				particleSpawn.z = -9.3f;
				particleSpawn.y = 10;
				ParticleManager.Instance.playWallHit(particleSpawn, Vector3.forward);

				hitCount ++;
				if( hitCount > maxHit ){
					SoundManager.Instance.playSpikeHitWall();
					shouldStop = true;
				}else{
					SoundManager.Instance.playSpikeBounce();
				}

				Vector3 finalDirection = Vector3.Reflect(transform.forward, Vector3.forward );
				finalDirection.y = 0;
						
				transform.position = particleSpawn + (1.2f * finalDirection.normalized);
				transform.forward = finalDirection.normalized;

			}
		}

		if( transform.forward.z > 0 ){
			if( transform.position.z > 9.5f ){

				//Particles
				Vector3 particleSpawn = transform.position;
				particleSpawn.z = 9.5f;
				particleSpawn.y = 10;
				ParticleManager.Instance.playWallHit(particleSpawn, -Vector3.forward);

				hitCount ++;
				if( hitCount > maxHit ){
					SoundManager.Instance.playSpikeHitWall();
					shouldStop = true;
				}else{
					SoundManager.Instance.playSpikeBounce();
				}

				Vector3 finalDirection = Vector3.Reflect(transform.forward, -Vector3.forward );
				finalDirection.y = 0;
				
				transform.position = particleSpawn + (1.2f * finalDirection.normalized);
				transform.forward = finalDirection.normalized;

			}
		}
	}

	/// <summary>
	/// Runs after Update every frame and drops whatever height the reflections gave the fragment,
	/// keeping it on the y 0 plane.
	/// </summary>
	void LateUpdate(){
		Vector3 newPos = transform.position;
		newPos.y = 0;
		transform.position = newPos;
	}
	
	void OnTriggerEnter(Collider other){

		if( other.CompareTag("Player") && isCloseCallEnabled){

			// A non-trigger collider within 2 units ahead means a real hit is coming, so no
			// close-call effect is played.
			RaycastHit[] hit = Physics.RaycastAll(transform.position, transform.forward, 2f);
			
			bool hitCollider = false;
			for (int h = 0; h < hit.Length; h++) {
				if( !hit[h].collider.isTrigger ){
					hitCollider = true;
				}
			}

			if( !hitCollider && velocity > 0.3f){
				Player player = null;

				// On the IgnoreEnemies layer the trigger sits on a child object, so the Player is
				// looked up on its parent.
				if( other.gameObject.layer == LayerMask.NameToLayer("IgnoreEnemies") ){
					player = other.transform.parent.GetComponent<Player>();
				}else{
					player = other.GetComponent<Player>();
				}
				
				if(  !player.isDead && !player.isProtected ){
					
					Vector3 secondPoint = player.transform.position;
					Vector3 dir = transform.position - secondPoint;
					dir.Normalize();

					// The effect sits 0.7 units from the player's centre toward the fragment: a
					// player at (0,0,0) and a fragment at (2,0,0) give (0.7,0,0).
					Vector3 posEffect = secondPoint + (dir*0.7f);
					player.playCloseCallParticles(posEffect, transform.forward);
				}
			}
				
		}
	}

	public void shoot(Weapon weapon, Vector3 direction){
		this.weapon = weapon;
		// Resets the per-shot state, so a fragment fired again after hide() starts with no
		// bounces, no braking and close calls held off for 0.2 seconds.
		hitCount = 0;
		hitBigWolverine = false;
		shouldStop = false;

		transform.position = this.weapon.transform.position;
		gameObject.SetActive(true);

		velocity = initialVelocity;

		transform.forward = direction.normalized;

		isCloseCallEnabled = false;
		closeCallEnableTimer = 0.2f;

		SoundManager.Instance.playSpikeShot();
    }

    public void killEnemy( RaycastHit hit ){

    	Enemy enemy = hit.rigidbody.GetComponent<Enemy>();
    	
    	bool canKill = true;

    	// A helmeted enemy whose helmet is still showing deflects the fragment and loses the
    	// helmet instead of dying.
    	if( enemy.currentType == Enemy.EnemyType.Helmet ){

    		Helmet helmet = enemy as Helmet;

    		if( helmet.helmet.gameObject.activeInHierarchy ){

    			Vector3 finalDirection = Vector3.Reflect(transform.forward, hit.normal );
				finalDirection.y = 0;
						
				transform.position = hit.point + (1.2f * finalDirection.normalized);
				transform.forward = finalDirection.normalized;

				SoundManager.Instance.playSpikeBounce();
				shouldStop = true;

				canKill = false;

				(enemy as Helmet).breakHelmet();
    		}
    	}

    	if( canKill ){

    		// The kill is credited to the shooter in every mode. Blood, camera shake and a skull
    		// are added only in single player.
    		weapon.player.kills++;

    		if( UIManager.mode == GameMode.Singleplayer ){
    		
    			// Skull size per type: 1 for minions and any type not listed, 0.8 for fast
    			// minions, and 1.2 for shield enemies.
    			Vector3 particleSize = new Vector3(1, 1, 1);

	    		switch(enemy.currentType){
	    			case Enemy.EnemyType.Minion:
		    			ParticleManager.Instance.playBloodMinion(
							new Vector3(enemy.transform.position.x, 0, enemy.transform.position.z), transform.forward
						);

						particleSize = new Vector3(1, 1, 1);

	    			break;
	    			case Enemy.EnemyType.MinionFast:
		    			CameraShake.Instance.shake(transform.forward, 0.15f);
		    			ParticleManager.Instance.playBloodFast(
							new Vector3(enemy.transform.position.x, 0, enemy.transform.position.z), transform.forward
						);

						particleSize = new Vector3(0.8f, 0.8f, 0.8f);

						BackgroundWolverines.Instance.shakeFastWolvDeath();

	    			break;
	    			case Enemy.EnemyType.Shield:
	    				CameraShake.Instance.shake(transform.forward, 0.15f);
	    				ParticleManager.Instance.playBloodShield(new Vector3(enemy.transform.position.x, 0, enemy.transform.position.z));

						particleSize = new Vector3(1.2f, 1.2f, 1.2f);

	    			break;
				}

				SkullGenerator.Instance.createSkullPlayer(enemy.transform.position, PorcupineType.None, particleSize);

	    	}

    		// Shield enemies still die, but they also deflect the fragment and make it brake.
    		if( enemy.currentType == Enemy.EnemyType.Shield ){

    			Vector3 finalDirection = Vector3.Reflect(transform.forward, hit.normal );
				finalDirection.y = 0;
						
				transform.position = hit.point + (1.2f * finalDirection.normalized);
				transform.forward = finalDirection.normalized;

				SoundManager.Instance.playSpikeBounce();
				shouldStop = true;

			}
    		
		}

    }

    /// <summary>
    /// Parks the fragment at height 1000 and deactivates it. Close calls stay off until the next
    /// shoot() starts the 0.2 second timer.
    /// </summary>
    public void hide(){
    	velocity = 0;
    	isCloseCallEnabled = false;

    	transform.position = new Vector3(0, 1000, 0);
        gameObject.SetActive(false);
    }
}
