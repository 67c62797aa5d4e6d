/*
 * Moves a thrown spike, resolves what it hits, and returns it to its owner. Update moves the spike
 * along its forward axis at `velocity` and slows it once `shouldStop` is set. When speed falls to
 * 0.3 or less, Update clears the throw state and plays an idle effect where the spike lies; while
 * the spike is stuck in ice it follows that block instead. FixedUpdate casts a short ray ahead,
 * acts on the hit collider's tag, bounces off fixed arena bounds and hands the spike back to the
 * owner when it comes close. shootWeapon arms a throw, hideWeapon parks and deactivates the spike,
 * and LateUpdate keeps it at height zero.
 */
using UnityEngine;
using System.Collections;
using Rewired;

public class Weapon : MonoBehaviour
{
	/// <summary>
	/// Filters the forward raycasts in FixedUpdate and the follow-up ray in reflect.
	/// </summary>
	public LayerMask layerMask;

	/// <summary>
	/// Static totals shared by every Weapon instance; this class only ever increments them.
	/// </summary>
	public static int total2xCombo = 0;
	public static int total3xCombo = 0;
	public static int totalWoodHits = 0;

	/// <summary>
	/// Set on a three-kill throw in Deathmatch; nothing here clears it.
	/// </summary>
	public static bool combo3xLastMan = false;

	public Player player;
	public GameObject powerupPlaceholder;

	public ParticleSystem idleSpikeParticleSystem;
	public ParticleSystem comboParticleSystem;
	
	public AnimationCurve bounce;
	
	public float initialVelocity = 20;
	/// <summary>
	/// Bounces allowed before the spike is told to stop: a bounce that makes hitCount exceed this
	/// sets shouldStop. It is 1 by default, so the second bounce stops it; Longshot raises it to 7,
	/// and it drops back to 1 at rest or on hide.
	/// </summary>
	private int hitCountStop = 1;
	/// <summary>
	/// Current speed in units per second. Above 0.3 the spike moves and raycasts; at or below that
	/// it is treated as at rest.
	/// </summary>
	[HideInInspector]
	public float velocity = 20;

	/// <summary>
	/// True from a throw until the spike rests or is hidden. It gates every kill, and while it is
	/// set the owner cannot pick the spike up.
	/// </summary>
	private bool shouldKillTarget = false;
	/// <summary>
	/// Once set, Update subtracts a fixed deceleration from velocity each frame until the spike
	/// rests.
	/// </summary>
	private bool shouldStop = false;

	private int hitCount = 0;
	/// <summary>
	/// Kills made by the current throw, used to detect 2x and 3x combos; cleared when the spike
	/// rests or is hidden.
	/// </summary>
	private int weaponKills = 0;

	private bool isCloseCallEnabled = true;
	/// <summary>
	/// Counts down from 0.2 after a throw or a close call; when it reaches zero, close calls are
	/// allowed again.
	/// </summary>
	private float closeCallEnableTimer = 0;

	/// <summary>
	/// Set when a Shield enemy stops the spike, so it slows more gently and a self-kill that
	/// follows counts as SpikeWolverine.
	/// </summary>
	private bool hitBigWolverine = false;
	private bool hitPlayerHelmet = false;

	private bool isStuckInIceBlock = false;
	private GameObject relativeObject;
	/// <summary>
	/// Offset of the ice block from the spike, stored as block position minus spike position, so
	/// the spike's position is recovered as block position minus this offset.
	/// </summary>
	private Vector3 relativePosition;

	private int hitWall = 0;

	private float bloodCooldown = 0;
	/// <summary>
	/// Both count down to zero in Update; each throttles a repeat effect to once per 0.1 s.
	/// </summary>
	private float obstacleTimer = 0;

	/// <summary>
	/// Distance from the spike's position back to its tail; used to place the trail and idle effect
	/// and to step the spike clear of a surface after a bounce.
	/// </summary>
	private float shootOffset = 0.6f;

	private TrailController trail;

	[HideInInspector]
	public int powerUpMultiShotCharges = 0;
	
	/// <summary>
	/// Power-up granted for kill streaks and triple combos.
	/// </summary>
	private PowerUpType defaultPowerUp = PowerUpType.Longshot;
	
	void Start()
	{
		
	}
		
	void Update() 
	{
		if (!isStuckInIceBlock)
		{
			//trail set to move with weapon
			if (trail != null)
			{
				// The trail sits at the spike's tail and shares its yaw.
				Vector3 trailPos = transform.position - shootOffset * transform.forward;
				trail.transform.position = trailPos;
				trail.transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, -90);
			}

			//after hitting a wolverine, stop progressively, else stop much faster
			if (shouldStop)
			{
				// Example: a standard throw at 20 u/s stops in about 0.29 s at -70/s, or in 0.5 s
				// at -40/s after striking a Shield enemy.
				if (hitBigWolverine) velocity += -40 * Time.deltaTime;
				else velocity += -70 * Time.deltaTime;
			}

			Vector3 posMove = Vector3.zero;
			if (velocity > 0.3f)
			{
				posMove = transform.forward * velocity * Time.deltaTime;
				transform.position += posMove;
			}
			//once spike has stopped, hide it and do an idle behavior
			else
			{
				// Runs every frame while the spike is at rest, so per-throw state stays cleared
				// until the next shootWeapon.
				velocity = 0;
				hitBigWolverine = false;
				shouldKillTarget = false;
				shouldStop = false;
				isCloseCallEnabled = false;
				weaponKills = 0;
				hitCountStop = 1;
				
				if (trail != null)
				{
					trail.kill();
					trail = null;
				}

				// A Longshot lasts until the spike comes to rest.
				if (player.currentPowerUpType == PowerUpType.Longshot)
				{
					player.deactivatePowerUp();
				}

				if (player.isDead) idleSpikeParticleSystem.Stop();
				else
				{
					// The idle effect is placed only when it starts, at a fixed height below the
					// floor, and only while the owner is not holding the spike.
					if (!idleSpikeParticleSystem.isPlaying && !player.isHoldingWeapon)
					{
						Vector3 trailPosition = transform.position - transform.forward * shootOffset;
						
						idleSpikeParticleSystem.transform.position = new Vector3
						(
							trailPosition.x, 
							-3.5f ,
							trailPosition.z
						);
						idleSpikeParticleSystem.transform.rotation = Quaternion.Euler(90, transform.rotation.eulerAngles.y, 0);
						idleSpikeParticleSystem.Play();
					}
				}
			}
		}
		else
		{
			// Keeps the spike at the offset captured on impact, so it travels with a pushed ice
			// block; relativeObject must be set, which the Ice branch of FixedUpdate does.
			transform.position = relativeObject.transform.position - relativePosition;
			
			transform.position = relativeObject.transform.position - relativePosition;
			velocity = 0f;
			hitBigWolverine = false;
			shouldKillTarget = false;
			shouldStop = false;
			isCloseCallEnabled = false;
			hitCountStop = 1;
			weaponKills = 0;
			
			if (trail != null)
			{
				trail.kill();
				trail = null;
			}

			if (player.isDead) idleSpikeParticleSystem.Stop();
			else
			{
				// Unlike the free-resting case, the idle effect is moved every frame here so it
				// follows the moving block.
				Vector3 trailPosition = transform.position - transform.forward * shootOffset;
				idleSpikeParticleSystem.transform.position = new Vector3
				(
					trailPosition.x, 
					0, 
					trailPosition.z
				);
				
				if (!idleSpikeParticleSystem.isPlaying && !player.isHoldingWeapon)
				{
					idleSpikeParticleSystem.Play();
				}
			}
		}
		
		if (closeCallEnableTimer > 0)
		{
			closeCallEnableTimer -= Time.deltaTime;
			// Re-enables close calls after the 0.2 s suppression started by a throw or by
			// closeCall.
			if (closeCallEnableTimer <= 0) isCloseCallEnabled = true;
		}
		
		if (bloodCooldown > 0) bloodCooldown -= Time.deltaTime;
		if (obstacleTimer > 0) obstacleTimer -= Time.deltaTime;
		
		//in case spike goes out of stage, stop it
		if (transform.position.x < -15 || transform.position.x > 15 || transform.position.z < -12 || transform.position.z > 12)
		{
			hideWeapon();
			player.holdWeapon();
		}
	}
	
	void FixedUpdate()
	{
		RaycastHit hit;
		
		//spike behavior
		if (velocity > 0.3f)
		{
			// The ray starts 1.2 behind the spike and ends at its current position, so it covers
			// the spike's length and finds colliders the spike has just moved into. Solid
			// colliders go to the tag checks; trigger colliders are only checked for a Portal.
			if(Physics.Raycast(transform.position - 1.2f * transform.forward, transform.forward, out hit, 1.2f, layerMask))
			{
				if (!hit.collider.isTrigger)
				{
					if(hit.collider.CompareTag("Enemy"))
					{
						// Enemies are only harmed while the throw is armed; killEnemy decides
						// whether the hit kills.
						if (shouldKillTarget)
						{
							killEnemy(hit);
						}
					}
					else if(hit.collider.CompareTag("Player"))
					{
						if (shouldKillTarget)
						{	
							// The Player is read from the hit rigidbody, so player colliders need
							// one.
							Player targetPlayer = hit.rigidbody.GetComponent<Player>();
							if (targetPlayer != null && !targetPlayer.isDead) 
							{
								if (!targetPlayer.isProtected)
								{
									// An invulnerable player is immune only to the spike type
									// stored in invulHitSpike.
									if (!targetPlayer.isInvul || targetPlayer.invulHitSpike != player.type)
									{
										//player's helmet breaks instead of killing him
										if (targetPlayer.helmet.gameObject.activeInHierarchy)
										{
											ParticleManager.Instance.playHelmetHit(targetPlayer.helmet.transform.position, Quaternion.Euler(-90,0,0));
											SoundManager.Instance.playHelmetBreak();
											targetPlayer.hideHelmet(player.type);
											
											hitPlayerHelmet = true;
											reflect(hit);
										}
										else
										{
											DeathType deathType;

											// The thrower's own spike: it counts as a self-kill,
											// reported as SpikeWolverine when the spike had
											// bounced off a Shield enemy.
											if (player == targetPlayer)
											{
												Player.totalSelfKills += 1;
												if (hitBigWolverine)
												{
													targetPlayer.deathType = DeathType.SpikeWolverine;
												}
												else
												{
													BackgroundWolverines.Instance.shakeSelfKill();
													targetPlayer.deathType = DeathType.SpikeSelf;
												}
												SoundManager.Instance.playPlayerSelfKill();
											}
											else 
											{
												player.kills += 1;
												player.killStreak += 1;
												weaponKills += 1;
												
												// A stunned victim takes priority over the bot check
												// when choosing the death type.
												if (targetPlayer.stunned.activeInHierarchy)
												{
													deathType = DeathType.Stunned;
												}
												else if (player.isBot)
												{
													deathType = DeathType.SpikeBot;
												}
												else
												{
													deathType = DeathType.SpikeOther;
												}
												targetPlayer.deathType = deathType;
												if (UIManager.mode == GameMode.Deathmatch || UIManager.mode == GameMode.Arena)
												{
													AnalyticsPlayers.Instance.addDeathPlayer(targetPlayer.input.index, deathType, targetPlayer.transform.position);
												}
												
												// The kill counts within one throw: the second kill
												// plays the 2x combo and the third plays the 3x
												// combo with the spotlight.
												if (weaponKills == 2)
												{
													SoundManager.Instance.playPlayerKillerAscending(weaponKills);
													total2xCombo += 1;
													comboParticleSystem.Play();
													BackgroundWolverines.Instance.shakeCombo();
													ComboGenerator.Instance.activate(targetPlayer.transform.position, 2);
												}
												else if (weaponKills == 3)
												{
													total3xCombo += 1;
													comboParticleSystem.Play();
													//ready the spotlight for next round
													if (UIManager.mode != GameMode.Singleplayer)
												 	{
		                                                SpotlightManager.Instance.play(player);
		                                               }
													BackgroundWolverines.Instance.shakeCombo();
													ComboGenerator.Instance.activate(targetPlayer.transform.position, weaponKills);
													
													if (UIManager.mode == GameMode.Deathmatch)
													{
														combo3xLastMan = true;
													}
												}
												
												// Outside Deathmatch the default power-up is granted
												// on the third kill in a streak or the third kill of
												// one throw; the enemy path in killEnemy uses a
												// streak of 5.
												if (player.killStreak == 3 || weaponKills == 3)
												{
													if (UIManager.mode != GameMode.Deathmatch)
													{
														player.activatePowerUp(defaultPowerUp);
													}
												}
											}
											
											// Blood appears 2 units past the victim along the
											// flight direction, on the floor plane.
											Vector3 spawnBlood = hit.collider.transform.position + transform.forward * 2;
											spawnBlood.y = 0;
											ParticleManager.Instance.playBlood(spawnBlood, transform.forward);
											CameraShake.Instance.shake(transform.forward);
											targetPlayer.killPlayerByWeapon(transform.forward, player);
										}
									}
								}
								else if (targetPlayer.currentPowerUpType == PowerUpType.Shield || targetPlayer.currentPowerUpType == PowerUpType.Whirlwind)
								{
									Vector3 hitPoint=  hit.point;
									hitPoint.y = 10;
									ParticleManager.Instance.playWallHit(hitPoint, hit.normal);
									SoundManager.Instance.playSpikeHitWall();
									shouldStop = true;
									
									Vector3 deflectDir = Vector3.Reflect(transform.forward, hit.normal);
									deflectDir.y = 0;
									// Placing the spike 1.2 along the new heading puts the start
									// of the next ray at the hit point, so the same surface is not
									// hit again at once.
									transform.position = hit.point + 1.2f * deflectDir.normalized;
									transform.forward = deflectDir.normalized;
								}
								
								bloodCooldown = 0.1f;
							}
							else if(targetPlayer != null && targetPlayer.isDead && bloodCooldown <= 0)
							{
								bloodCooldown = 0.1f;
								//instantiate body and push it in direction of spike.
								SoundManager.Instance.playBloodSplahBody();
								ParticleManager.Instance.playBloodDead(hit.collider.transform.position);
								
								targetPlayer.pushPlayer(transform.forward);
							}
						}
					}
					else if(hit.collider.CompareTag("Obstacle"))
					{
						// obstacleTimer stops one surface from counting as two bounces while the
						// ray may still touch it.
						if(obstacleTimer <= 0)
						{
							hitCount += 1;
							// hitCount is shared with the arena-bound checks and is reset only by
							// shootWeapon. Example with the default hitCountStop of 1: the first
							// bounce plays the bounce sound (1 is not > 1), and the second stops
							// the spike (2 > 1).
							if (hitCount > hitCountStop)
							{
								shouldStop = true;
								SoundManager.Instance.playSpikeHitWall();
							}
							else
							{
								SoundManager.Instance.playSpikeBounce();
							}
							
							Vector3 hitPoint=  hit.point;
							hitPoint.y = 0;
							ParticleManager.Instance.playWallHit(hitPoint, hit.normal);
							
							Vector3 deflectDir = Vector3.Reflect(transform.forward, hit.normal);
							deflectDir.y = 0;
							transform.position = hitPoint + shootOffset * deflectDir.normalized;
							transform.forward = deflectDir.normalized;
							
							obstacleTimer = 0.1f;
						}
					}
					else if(hit.collider.CompareTag("Wood"))
					{
						// Wood stops the spike at once, with a ±20° yaw wobble over 0.3 s when a
						// bounce curve is assigned.
						totalWoodHits += 1;
						velocity = 0;
						SoundManager.Instance.playSpikeWood();
						
						if (bounce != null)
						{
							TweenRotation obj = TweenRotation.Begin(gameObject, 0.3f, transform.rotation);
							obj.from = new Vector3(0 , transform.localRotation.eulerAngles.y - 20 ,0);
							obj.to = new Vector3(0 , transform.localRotation.eulerAngles.y + 20 ,0);
							obj.animationCurve = bounce;
						}
						Vector3 targetPosition = transform.position;
						// Only x and z snap to the impact point; height is left to LateUpdate.
						targetPosition.x = hit.point.x;
						targetPosition.z = hit.point.z;
						transform.position = targetPosition;
						
						Vector3 hitPoint=  hit.point;
						hitPoint.y = 10;
						ParticleManager.Instance.playWoodHit(hitPoint, Quaternion.Euler(0, transform.eulerAngles.y -180, 270));
					}
					else if(hit.collider.CompareTag("Stone"))
					{
						Stone targetStone = hit.collider.GetComponent<Stone>();
						// Stone always deflects the spike; only a Longshot keeps its speed
						// afterwards.
						targetStone.hitStoneSpike(transform.forward);
						
						Vector3 deflectDir = Vector3.Reflect(transform.forward, hit.normal);
						deflectDir.y = 0;
						
						Vector3 hitPoint = hit.point;
						hitPoint.y = 0;
						
						transform.position = hitPoint + shootOffset * deflectDir.normalized;
						transform.forward = deflectDir.normalized;
						
						SoundManager.Instance.playSpikeBounce();
						
						if (player.currentPowerUpType != PowerUpType.Longshot)
						{
							shouldStop = true;
						}
					}
					else if(hit.collider.CompareTag("Ice"))
					{
						// Only an ice block with a rigidbody catches the spike: the block is
						// pushed, and the spike stops and attaches at the current offset.
						if (hit.rigidbody != null)
						{
							totalWoodHits += 1;
							hit.rigidbody.AddForce(transform.forward * 500, ForceMode.Acceleration);
							velocity = 0;
							SoundManager.Instance.playIceStatueHit();

							if (bounce != null)
							{
								TweenRotation obj = TweenRotation.Begin(gameObject, 0.3f, transform.rotation);
								obj.from = new Vector3(0 , transform.localRotation.eulerAngles.y - 20 ,0);
								obj.to = new Vector3(0 , transform.localRotation.eulerAngles.y + 20 ,0);
								obj.animationCurve = bounce;
							}
							Vector3 targetPosition = transform.position;
							targetPosition.x = hit.point.x;
							targetPosition.z = hit.point.z;
							transform.position = targetPosition;

							isStuckInIceBlock = true;
							
							relativeObject = hit.collider.gameObject;
							
							relativePosition = relativeObject.transform.position - targetPosition;

							Vector3 hitPoint =  hit.point;
							hitPoint.y = 10;
							ParticleManager.Instance.playIceStatueHit(hitPoint, Quaternion.Euler(0, transform.eulerAngles.y -180, 270));
						}
					}
				}
				else if(hit.collider.CompareTag("Portal"))
				{
					Portal theOtherPortal = hit.collider.GetComponent<Portal>();
					Portal conectedPortal = theOtherPortal.conectedPortal;
					
					Vector3 weaponRelativeToPortal = transform.forward;
					// The heading is turned into the entry portal's local space, then out of the
					// connected portal's space, so it leaves at the same angle to that portal's
					// axes, 1.35 units in front of it.
					weaponRelativeToPortal = theOtherPortal.transform.InverseTransformDirection(weaponRelativeToPortal);
					Vector3 weaponForwardRelativeToConnectedPortal = conectedPortal.transform.TransformDirection(weaponRelativeToPortal);
					
					Vector3 position = conectedPortal.transform.position + weaponForwardRelativeToConnectedPortal * 1.35f;
					transform.position = position;
					transform.forward = weaponForwardRelativeToConnectedPortal;
				}
			}
		}
		//end of spike behavior
		
		//collider verification
		if (transform.forward.x < 0)
		{
			//left
			if (transform.position.x < -13.1f)
			{
				hitCount += 1;
				if (hitCount > hitCountStop)
				{
					shouldStop = true;
					SoundManager.Instance.playSpikeHitWall();
				}
				else
				{
					SoundManager.Instance.playSpikeBounce();
				}
				
				Vector3 wallPos = transform.position;
				wallPos.x = -13.1f;
				wallPos.y = 0;
				ParticleManager.Instance.playWallHit(wallPos, Vector3.right);
				
				// Reflecting about a wall normal flips the speed component across that wall, and
				// the spike restarts 0.6 inside the bound.
				Vector3 deflectDir = Vector3.Reflect(transform.forward, Vector3.right);
				deflectDir.y = 0;
				transform.position = wallPos + shootOffset * deflectDir.normalized;
				transform.forward = deflectDir.normalized;
			}
		}
		if (transform.forward.x > 0)
		{
			//right
			if (transform.position.x > 13.1f)
			{
				hitCount += 1;
				if (hitCount > hitCountStop)
				{
					shouldStop = true;
					SoundManager.Instance.playSpikeHitWall();
				}
				else
				{
					SoundManager.Instance.playSpikeBounce();
				}
				
				Vector3 wallPos = transform.position;
				wallPos.x = 13.1f;
				wallPos.y = 0;
				ParticleManager.Instance.playWallHit(wallPos, Vector3.left);
				
				Vector3 deflectDir = Vector3.Reflect(transform.forward, Vector3.left);
				deflectDir.y = 0;
				transform.position = wallPos + shootOffset * deflectDir.normalized;
				transform.forward = deflectDir.normalized;
			}
		}
		if (transform.forward.z < 0)
		{
			//back
			if (transform.position.z < -9.3f)
			{
				hitCount += 1;
				if (hitCount > hitCountStop)
				{
					shouldStop = true;
					SoundManager.Instance.playSpikeHitWall();
				}
				else
				{
					SoundManager.Instance.playSpikeBounce();
				}
				
				Vector3 wallPos = transform.position;
				wallPos.z = -9.3f;
				wallPos.y = 0;
				ParticleManager.Instance.playWallHit(wallPos, Vector3.forward);
				
				Vector3 deflectDir = Vector3.Reflect(transform.forward, Vector3.forward);
				deflectDir.y = 0;
				transform.position = wallPos + shootOffset * deflectDir.normalized;
				transform.forward = deflectDir.normalized;
			}
		}
		if (transform.forward.z > 0)
		{
			//forward
			if (transform.position.z > 9.5f)
			{
				hitCount += 1;
				if (hitCount > hitCountStop)
				{
					shouldStop = true;
					SoundManager.Instance.playSpikeHitWall();
				}
				else
				{
					SoundManager.Instance.playSpikeBounce();
				}
				
				Vector3 wallPos = transform.position;
				wallPos.z = 9.5f;
				wallPos.y = 0;
				ParticleManager.Instance.playWallHit(wallPos, Vector3.back);
				
				Vector3 deflectDir = Vector3.Reflect(transform.forward, Vector3.back);
				deflectDir.y = 0;
				transform.position = wallPos + shootOffset * deflectDir.normalized;
				transform.forward = deflectDir.normalized;
			}
		}
		
		// The owner picks the spike up when its tail is within 2.2 units (bots) or 1.8 units
		// (humans) and the throw is no longer armed, which happens only after the spike has rested
		// or been hidden.
		if (Vector3.Distance(transform.position - transform.forward * shootOffset, player.transform.position) < (player.isBot ? 2.2f : 1.8f)
				&& !shouldKillTarget && !player.isDead)
		{
			hideWeapon();
			player.holdWeapon();
		}
	}
	
	void LateUpdate()
	{
		// Runs after every movement step this frame, so collisions, portals and ice following all
		// end at height zero.
		Vector3 newPosition = transform.position;
		newPosition.y = 0;
		transform.position = newPosition;
	}
	
	void OnTriggerEnter(Collider other)
	{
		//close call if spike flies really close to target but doesn't hit him
		if (other.CompareTag("Player"))
		{
			// An unmasked 2-unit ray ahead; any solid collider on it marks the pass as blocked, so
			// no close call is shown.
			RaycastHit[] blockingHits = Physics.RaycastAll(transform.position, transform.forward, 2);
			bool isBlocked = false;
			for (int i = 0; i < blockingHits.Length; i++)
			{
				if (!blockingHits[i].collider.isTrigger)
				{
					isBlocked = true;
				}
			}
			
			if (velocity > 0.3f)
			{
				Player target = null;
				//if player has ignore layer, parent is the playerOverall gameObject
				if (other.gameObject.layer == LayerMask.NameToLayer("IgnoreEnemies"))
				{
					target = other.transform.parent.GetComponent<Player>();
				}
				else
				{
					target = other.GetComponent<Player>(); 
				}
				// A close call needs a moving spike and a live, unprotected target on a layer
				// other than IgnoreEnemies; closeCall then checks the state again after its delay.
				if (target != null && !target.isDead && !target.isProtected 
				    && !isBlocked
				    && isCloseCallEnabled && LayerMask.LayerToName(other.gameObject.layer) != "IgnoreEnemies")
				{
					StartCoroutine(closeCall(target));
				}
			}	
		}
	}

	/// <summary>
	/// Any existing trail is always killed first. The throw then takes one of three forms:
	/// MultiShot spends a charge and hands the shot to PowerupManager, Longshot flies 1.7 times
	/// faster with 7 bounces, and the standard throw happens only when no power-up is active;
	/// otherwise nothing is launched.
	/// </summary>
	public void shootWeapon(Vector3 direction)
	{	
		if (trail != null)
		{
			trail.kill();
			trail = null;
		}
		
		//powerup multi-shot check
		if (player.currentPowerUpType == PowerUpType.MultiShot && powerUpMultiShotCharges > 0)
		{
			// The spike starts 1.5 units from the player along the aim direction.
			transform.position = player.transform.position + 1.5f * direction;
			PowerupManager.Instance.shoot(this, direction);
			powerUpMultiShotCharges -= 1;
			// The last charge ends the MultiShot power-up.
			if (powerUpMultiShotCharges == 0)
			{
				player.deactivatePowerUp();
			}
		}
		else if (player.currentPowerUpType == PowerUpType.Longshot)
		{
			transform.position = player.transform.position + 1.5f * direction;
			
			gameObject.SetActive(true);
			hitCount = 0;

			hitCountStop = 7;
			
			// With the default initialVelocity of 20, a Longshot starts at 34.
			velocity = initialVelocity * 1.7f;
			transform.forward = direction.normalized;
			
			shouldStop = false;
			shouldKillTarget = true;
			//might not be necessary
			isStuckInIceBlock = false;

			isCloseCallEnabled = false;
			// Close calls cannot fire during the first 0.2 s of a throw; Update's countdown
			// enables them again.
			closeCallEnableTimer = 0.2f;
			
			Vector3 trailPosition = transform.position - shootOffset * transform.forward;
			trail = ParticleManager.Instance.startTrail(player.type, trailPosition, Quaternion.Euler(0, transform.rotation.eulerAngles.y, -90));
			
			idleSpikeParticleSystem.Stop();
			SoundManager.Instance.playSpikeShot();	
		}
		else //standard throw
		{
			if (!player.isPowerUpActive)
			{
				transform.position = player.transform.position + 1.5f * direction;
				
				gameObject.SetActive(true);
				// hitCountStop is not set here; it keeps the value 1 restored when the last throw
				// came to rest or was hidden.
				hitCount = 0;
				
				velocity = initialVelocity;
				transform.forward = direction.normalized;
				
				shouldStop = false;
				shouldKillTarget = true;
				//might not be necessary
				isStuckInIceBlock = false;
				isCloseCallEnabled = false;
				closeCallEnableTimer = 0.2f;
				
				hitPlayerHelmet = false;
				
				Vector3 trailPosition = transform.position - shootOffset * transform.forward;
				trail = ParticleManager.Instance.startTrail(player.type, trailPosition, Quaternion.Euler(0, transform.rotation.eulerAngles.y, -90));
				
				idleSpikeParticleSystem.Stop();
				SoundManager.Instance.playSpikeShot();
			}
		}
	}
	
	public void explodePowerUp()
	{
		// Only acts while ExplodeShot is the owner's power-up: it stops the spike, lets
		// PowerupManager explode it and ends the power-up.
		if (player.currentPowerUpType == PowerUpType.ExplodeShot)
		{
			shouldStop = true;
			PowerupManager.Instance.explode(this);

			player.deactivatePowerUp();
		}
	}
	
	/// <summary>
	/// Decides whether a struck enemy dies and gives credit. The incoming heading is saved first,
	/// because reflect turns the spike before the enemy is pushed.
	/// </summary>
	public void killEnemy(RaycastHit hit)
	{
		Enemy enemy = hit.rigidbody.GetComponent<Enemy>();
		bool killEnemyCheck = true;
		Vector3 directionWeaponEnemy = transform.forward;
		
		//some enemy types have a different behavior
		if (enemy.currentType == Enemy.EnemyType.Charge)
		{
			// A Charge enemy always reflects and stops the spike, and it survives while it is
			// charging.
			Charge charge = enemy as Charge;
			
			shouldStop = true;
			reflect(hit);
			SoundManager.Instance.playSpikeBounce();
			
			//if charging, will take a few hits to kill enemy --> wolverine behavior
			if (charge.isCharging) 
			{ 
				killEnemyCheck = false;
			}
		}
		else if (enemy.currentType == Enemy.EnemyType.Helmet)
		{
			Helmet helmet = enemy as Helmet;
			// With its helmet on, a Helmet enemy loses the helmet and survives; without the helmet
			// it survives while delayToKill is above zero.
			if (helmet.helmet.gameObject.activeInHierarchy)
			{
				shouldStop = true;
				reflect(hit);
				SoundManager.Instance.playSpikeBounce();
				killEnemyCheck = false;
				
				(enemy as Helmet).breakHelmet();
			}
			else if (helmet.delayToKill > 0)
			{
				killEnemyCheck = false;
			}
		}
		else if (enemy.currentType == Enemy.EnemyType.Shield)
		{
			// A Shield enemy reflects the spike but still dies. Unless the throw is a Longshot,
			// the spike is stopped and marked for the gentler slowdown.
			if (player.currentPowerUpType != PowerUpType.Longshot)
			{
				hitBigWolverine = true;
				shouldStop = true;
			}
			reflect(hit);
			SoundManager.Instance.playSpikeBounce();
		}
		
		if (killEnemyCheck)
		{
			player.kills += 1;
			player.killStreak += 1;
			
			weaponKills += 1;
			
			// The same per-throw combo counting as for players, except the 2x combo here plays no
			// particles or background shake.
			if (weaponKills == 3)
			{
				total3xCombo += 1;
				comboParticleSystem.Play();
				BackgroundWolverines.Instance.shakeCombo();
				ComboGenerator.Instance.activate(enemy.transform.position, weaponKills);
				SoundManager.Instance.playPlayerKillerAscending(weaponKills);
			}
			else if (weaponKills == 2)
			{
				total2xCombo += 1;
				ComboGenerator.Instance.activate(enemy.transform.position, weaponKills);
				SoundManager.Instance.playPlayerKillerAscending(weaponKills);
			}
			
				if (UIManager.mode == GameMode.Singleplayer) {
					if (player.killStreak == 5 || weaponKills == 3)
					{
						player.activatePowerUp(defaultPowerUp);
					}
				}
			
			//death blood, push enemy where spike came from
			if (UIManager.mode == GameMode.Singleplayer)
			{
				// Blood and shake effects play in Singleplayer only, chosen by enemy type; other
				// types get none.
				switch (enemy.currentType)
				{
					case Enemy.EnemyType.Minion:
					case Enemy.EnemyType.Helmet:
						ParticleManager.Instance.playBloodMinion(new Vector3(enemy.transform.position.x , 0, enemy.transform.position.z), transform.forward);
					break;
					case Enemy.EnemyType.MinionFast:
						CameraShake.Instance.shake(transform.forward, 0.15f );
						ParticleManager.Instance.playBloodFast(new Vector3(enemy.transform.position.x , 0, enemy.transform.position.z), transform.forward);
						BackgroundWolverines.Instance.shakeFastWolvDeath();
					break;
					case Enemy.EnemyType.Shield:
					case Enemy.EnemyType.Charge:
					{
						CameraShake.Instance.shake(transform.forward, 0.15f);
						ParticleManager.Instance.playBloodShield(new Vector3(enemy.transform.position.x , 0, enemy.transform.position.z));
					}
					break;
				}
			}
			// The enemy is pushed along the spike's heading from before any reflection.
			enemy.kill(directionWeaponEnemy);
		}
	}

	/// <summary>
	/// Resets all per-throw state, removes any wobble tween left by a wood or ice hit, then parks
	/// the spike far above the arena and deactivates it; shootWeapon turns it back on. hitCount is
	/// left for the next shootWeapon to reset.
	/// </summary>
	public void hideWeapon()
	{
		velocity = 0;
		hitBigWolverine = false;
		shouldKillTarget = false;
		shouldStop = false;
		isCloseCallEnabled = false;
		
		isStuckInIceBlock = false;
		
		hitCountStop = 1;
		weaponKills = 0;

		if (trail != null)
		{
			trail.kill();
			trail = null;
		}
		
		idleSpikeParticleSystem.Stop();
		//set it to position where it isn't visible by players
		TweenRotation tr = gameObject.GetComponent<TweenRotation>();
		if (tr != null)
		{
			Destroy(tr);
		}
		transform.position = new Vector3(0,1000, 0);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Waits 0.2 s, then shows the effect only if close calls are still enabled, which is false if
	/// the spike has come to rest or another close call fired meanwhile. It then suppresses close
	/// calls for another 0.2 s.
	/// </summary>
	private IEnumerator closeCall(Player target)
	{
		yield return new WaitForSeconds(0.2f);
		
		if (isCloseCallEnabled)
		{ 	
			if (!target.isDead && !target.isProtected)
			{
				isCloseCallEnabled = false;
				closeCallEnableTimer = 0.2f;
				
				Vector3 playerRealPosition = target.transform.position;
				Vector3 directionWeaponPlayer = transform.position - playerRealPosition;
				directionWeaponPlayer.Normalize();
				
				// The effect sits 0.7 units from the target's centre, toward the spike.
				Vector3 position = playerRealPosition + directionWeaponPlayer * 0.7f;
				
				target.playCloseCallParticles(position, transform.forward);
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Bounces the spike off a hit surface and always leaves it stopping. The spike steps 0.6 past
	/// the hit point along the reflected heading, and a solid Obstacle within that step pins it at
	/// the Obstacle and zeroes its speed.
	/// </summary>
	private void reflect(RaycastHit hit)
	{
		Vector3 hitPos = hit.point;
		hitPos.y = 0;
		
		Vector3 deflectDirection = Vector3.Reflect(transform.forward, hit.normal);
		deflectDirection.y = 0;
		transform.position = hitPos + shootOffset * deflectDirection.normalized;

		// `hit` is reused here for the follow-up ray, so the caller's hit data is not read after
		// this point.
		if (Physics.Raycast(hitPos, deflectDirection, out hit, shootOffset, layerMask)) 
		{
			if(!hit.collider.isTrigger)
			{
	            if(hit.collider.CompareTag("Obstacle"))
	            {
					hitPos = hit.point;
					hitPos.y = 0;
					transform.position = hitPos;
					
					velocity = 0;
	            }
			}
		}
		
		shouldStop = true;
		transform.forward = deflectDirection.normalized;
	}
}
