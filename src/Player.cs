using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CustomInputManager))]
public class Player : MonoBehaviour
{
	/**
	** Public attributes
	**/
	
	[HideInInspector] public bool isBot;		// When true, it means that this player is a bot in the game
	public Weapon weapon;						// Weapon that the player uses to attack
	public ParticleSystem dustParticle;			// Smoke trail particle attached to the player when moving
	public ParticleSystem snowTrailParticle;	// Snow trail particle attached to the player when in the Ice scene
	public TrailRenderer iceTrail;				// Ice trail for the Ice scene
	public ParticleSystem forest_bloodDeadParticleSystem;	// Blood particle for forest scene
	public ParticleSystem ice_bloodDeadParticleSystem;		// Blood particle for ice scene
	public ParticleSystem cavern_bloodDeadParticleSystem;	// Blood particle for cavern scene
	public Transform pickupSpike;			// Place at the center of the character to create a puff of smoke when the player picks its spike
	public Animator model;					// 3D model of the porcupine
	public Transform modelTransform;		// Transform of the 3D model of the Porcupine
	public GameObject obstacleCollider;		// Collider of the Porcupine to be set as a Static when the character is dead (to avoid porcupine collisions)
	public GameObject faceUp;				// 3D model face up
	public GameObject faceDown;				// 3D model face down
	public GameObject face;					// 3D model face left
	public GameObject spikeUp;				// 3D model spike up
	public GameObject spikeUpDiag;			// 3D model spike up diagonal
	public GameObject spikeStraight;		// 3D model spike straigth
	public GameObject spikeDownDiag;		// 3D model spike down diagonal
	public GameObject spikeDown;			// 3D model spike down
	
	public Animator mirrorModel;				// 3D model of the porcupine mirror
	public GameObject mirrorFaceUp;				// 3D model face up
	public GameObject mirrorFaceDown;				// 3D model face down
	public GameObject mirrorFace;					// 3D model face left
	public GameObject mirrorSpikeUp;				// 3D model spike up
	public GameObject mirrorSpikeUpDiag;			// 3D model spike up diagonal
	public GameObject mirrorSpikeStraight;		// 3D model spike straigth
	public GameObject mirrorSpikeDownDiag;		// 3D model spike down diagonal
	public GameObject mirrorSpikeDown;			// 3D model spike down
	
	public tk2dSprite deadSprite;				// Sprite image that appears when the character is dead
	public tk2dSprite mirror_deadSprite; 		// Sprite image that appears when the mirror character is dead
	public GameObject powerupPlaceholder;		// Placeholder where the power up will appear, for players
	private Transform playerShadow;				// Shadow of the player
	public GameObject stunned;                  // Stunned effect object
	public tk2dSprite helmet;                   // Helmet that protects the porcupine from one hit
	public tk2dSprite mirrorHelmet;                   // Helmet that protects the porcupine from one hit
	[HideInInspector] public bool isMoving;		// Checks if the player is moving
	[HideInInspector] public CustomInputManager input;
	
	/**
	** Protected variables
	**/
	private bool isRunning;					// Checks if we should set the running animation of the porcupine, depending on its movement
	protected float maxVelocity = 10.0f;		// Player max velocity while walking
	protected Vector3 velocity = Vector3.zero;	// Current velocity of the player
	protected float acceleration = 30.0f;		// Player movement acceleration
	protected bool isCollidingObstacle;			// Checks if the player is colliding with an obstacle
	protected Vector3 obstacleNormal;			// Last colliding object normal
	[HideInInspector] public bool inputEnabled = true;		// Checks if we accept input by the user
	[HideInInspector] public bool isDead;					// Checks if the player is dead
	[HideInInspector] public bool isBeingPushed;			// Checks if the player is being pushed
	[HideInInspector] public bool isAnimatingAlpha;			// Checks if the player is fading off the scene
	[HideInInspector] public bool isProtected;				// Checks if the player is protected from attacks
	[HideInInspector] public bool isInvul;					// Check if the player has lost the protection but we wanna avoid killing him immediately
	[HideInInspector] public bool isOnIce;                  // Check if the player is on ice
	[HideInInspector] public Vector3 movementDirection = Vector3.zero;	// Direction of the player movement
	protected Vector3 lastDirection = Vector3.left;		// Last movement direction of the player, so we can keep shooting on that direction even when the player is not moving
	public PorcupineType type;													// Type of the player porcupine (Yellow, Blue, Red, Green, Pink, Orange)
	private Material playerMaterial;			// Material of the porcupine, needed so fade player alpha can be animated
	public float respawTime = 5.0f;				// Time needed to respaw the player
	public Vector3 respawPosition = Vector3.zero;		// Respaw the player in the specified position
	[HideInInspector] public bool isHoldingWeapon = true;			// Checks if the player is holding the weapon
	[HideInInspector] public PorcupineType invulHitSpike = PorcupineType.None; // This prevents the player from killing the porcupine that hit him on head
	private float protectedTimer = 0;		// Timer counting for invulnerability check
	private float invulTimer = 0;			// Timer to count if the player can be harmed
	private float reloadTimer = 0;			// Timer to reload the weapon and shoot again
	private float elapsedTimeStep = 2;		// Time to play sound
	private bool isRespawning;				// Checks if the player needs to be respawned
	private Vector3 shootDirection;			// Direction that the character will throw the bullet when shooting
	private PorcupineType killerPlayerType = PorcupineType.None;		// Means that it was not another player that killed this one, unless another type than PorcupineType.None was set
	private float pushPlayerAcceleration = 27.5f;		// Acceleration of character when pushed by an enemy shot, starts very fast and decreases along the time
	private float pushPlayerVelocity = 15.0f;			// Velocity of the player when pushed
	private Vector3 pushMovimentDirection = Vector3.forward;	// Direction of the push
	private float elapsedTimeDead = 3.5f;		// Time that the player dissappears from the screen
	private float protectedDuration = 1.5f;		// How much time the character will be protected per life
	private float invulDuration = 0.3f;		// How much the porcupine will be invunerable after loosing the protection, that's to avoid killing instantaniously
	private float reloadDuration = 1.5f;		// How much time the porcupine will need to shoot again
	
	/**
	** Stun attributes
	**/
	[HideInInspector] public float stunTimer = 0;		// Stun duration counting
	private float stunWalkTimer = 0;		// Stun walk delay timer counting
	private float stunDuration = 2;		// Stun duration
	private float stunWalkDelay = 0.25f;	// Time that the player will stay between each direction change
	private float slowTimer = 0;			// Timer used by slow bottle
	private float reverseInputTimer = 0;	// Timer used by reverse input bottle
	private float blockShootTimer = 0;		// Timer used by block shot bottle
	
	/*
	** Score attributes
	*/
	public static int totalSelfKills = 0;		// Number of time a player killed himself
	[HideInInspector] public int kills;				// Number of players killed
	[HideInInspector] public int deaths;			// Number of times it was killed
	[HideInInspector] public int skulls;			// Number of skulls survived
	[HideInInspector] public int victories;			// Number of victories
	[HideInInspector] public int stunCount;			// Number of stuns made
	[HideInInspector] public DeathType deathType;	// Type of death made
	[HideInInspector] public Vector3 deathPosition;	// Position where death was made
	[HideInInspector] public int killStreak;		// Number of players killed in sequency (no deaths between them)
	
	/*
	** Power Up attributes
	*/
	public PowerUpType currentPowerUpType = PowerUpType.None;			// Current Power Up
	private float powerUpDisableTimer;		// Timer to diactivate the power up
	private PowerUpType nextPowerUpType = PowerUpType.None;		// Power up won while the spike is out, taken with the spike
	
	/**
	** Property to check if the player is reversing the input or not, if yes, we need to invert the movement
	*/
	public bool isInputReversed
	{
		get
		{
			return reverseInputTimer > 0;
		}
	}
	
	/**
	** Property to check if the player is blocked to shoot or not
	*/
	public bool isShootBlocked
	{
		get
		{
			return blockShootTimer > 0;
		}
	}
	
	/*
	** Checks if the player has any power up or not
	*/
	public bool isPowerUpActive
	{
		get
		{
			if (currentPowerUpType == PowerUpType.None)
				return false;
			return true;
		}
	}
	
	/**
	** Property to check if the player still has the weapon
	*/
	public bool isWeaponStopped
	{
		get
		{
			return isHoldingWeapon || weapon.velocity == 0;
		}
	}
	
	/**
	** Awake and disable initial objects
	*/
	protected virtual void Awake()
	{
		deadSprite.gameObject.SetActive(false);
		mirror_deadSprite.gameObject.SetActive(false);
		playerShadow = transform.Find("Shadow");
		dustParticle.enableEmission = false; 
		if (UIManager.theme != GameTheme.Ice)
			snowTrailParticle.gameObject.SetActive(false);
		else
		{
			snowTrailParticle.gameObject.SetActive(true);
			snowTrailParticle.enableEmission = false;
		}
		input = GetComponent<CustomInputManager>();
	}
	
	/**
	** Start and initialize the objects
	*/
	protected virtual void Start()
	{
		kills = 0;
		deaths = 0;
		skulls = 0;
		stunCount = 0;
		loadPlayerMaterial();
		restartPlayer();
	}
	
	/**
	** Update
	*/
	protected virtual void Update()
	{
		if (isRespawning && Time.timeScale > 0)// Check if the porcupine needs to respaw and stop respawing after that
		{
			ParticleManager.Instance.playSpawn(new Vector3(transform.position.x, 5f, transform.position.z));
			StartCoroutine(fadePlayers());
			playerShadow.gameObject.SetActive(true);
			isRespawning = false;
		}
		
		// Check if player is moving, do certain stuff...
		if (isMoving && !isDead && !isBeingPushed)
		{
			dustParticle.enableEmission = true;
			if (snowTrailParticle.gameObject.activeInHierarchy)
				snowTrailParticle.enableEmission = true;
			if (elapsedTimeStep > 0) // Player step
				elapsedTimeStep -= Time.deltaTime;
			else
			{
				elapsedTimeStep = 2;
				SoundManager.Instance.playPlayerStep();
			}
		}
		else
		{
			dustParticle.enableEmission = false;
			if (snowTrailParticle.gameObject.activeInHierarchy)
				snowTrailParticle.enableEmission = false;
		}
		
		// Run animation
		if (model.gameObject.activeInHierarchy && isMoving != isRunning)
		{
			isRunning = isMoving;
			model.SetBool("isRunning", isRunning);
			if (mirrorModel.gameObject.activeInHierarchy)
				mirrorModel.SetBool("isRunning", isRunning);
		}

		if (movementDirection.x < -0.1f) modelTransform.localScale = new Vector3(1,1,1);
		else if (movementDirection.x > 0.1f) modelTransform.localScale = new Vector3(-1,1,1);

		if (movementDirection.x != 0) // Horizontal
		{
			if (movementDirection.z > 0.1f) // Up
			{
				if(faceUp != null) faceUp.SetActive(true);
				if (faceDown != null) faceDown.SetActive(false);
				if(faceUp != null && faceDown != null) face.SetActive(false);
				else face.SetActive(true);
				spikeUp.SetActive(false);
				spikeUpDiag.SetActive(isHoldingWeapon || isProtected);
				spikeStraight.SetActive(false);
				spikeDownDiag.SetActive(false);
				spikeDown.SetActive(false);
				
				if (mirrorFaceUp != null) mirrorFaceUp.SetActive(false);
				if (mirrorFaceDown != null) mirrorFaceDown.SetActive(true);
				if(mirrorFaceUp != null && faceDown != null) mirrorFace.SetActive(false);
				else mirrorFace.SetActive(true);
				mirrorSpikeUp.SetActive(false);
				mirrorSpikeUpDiag.SetActive(false);
				mirrorSpikeStraight.SetActive(false);
				mirrorSpikeDownDiag.SetActive(isHoldingWeapon || isProtected);
				mirrorSpikeDown.SetActive(false);
			}
			else if (movementDirection.z < -0.1f) // Down
			{
				if (faceUp != null) faceUp.SetActive(false);
				if (faceDown != null) faceDown.SetActive(true);
				if (faceUp != null && faceDown != null) face.SetActive(false);
				else face.SetActive(true);
				spikeUp.SetActive(false);
				spikeUpDiag.SetActive(false);
				spikeStraight.SetActive(false);
				spikeDownDiag.SetActive(isHoldingWeapon || isProtected);
				spikeDown.SetActive(false);
				
				if (mirrorFaceUp != null) mirrorFaceUp.SetActive(true);
				if (mirrorFaceDown != null) mirrorFaceDown.SetActive(false);
				if (mirrorFaceUp != null && faceDown != null) mirrorFace.SetActive(false);
				else mirrorFace.SetActive(true);
				mirrorSpikeUp.SetActive(false);
				mirrorSpikeUpDiag.SetActive(isHoldingWeapon || isProtected);
				mirrorSpikeStraight.SetActive(false);
				mirrorSpikeDownDiag.SetActive(false);
				mirrorSpikeDown.SetActive(false);
			}
			else // Straigth
			{
				if (faceUp != null) faceUp.SetActive(false);
				if (faceDown != null) faceDown.SetActive(false);
				if (faceUp != null && faceDown != null) face.SetActive(true);
				else face.SetActive(true);
				spikeUp.SetActive(false);
				spikeUpDiag.SetActive(false);
				spikeStraight.SetActive(isHoldingWeapon || isProtected);
				spikeDownDiag.SetActive(false);
				spikeDown.SetActive(false);
				
				if (mirrorFaceUp != null) mirrorFaceUp.SetActive(false);
				if (mirrorFaceDown != null) mirrorFaceDown.SetActive(false);
				if (mirrorFaceUp != null && faceDown != null) mirrorFace.SetActive(true);
				else mirrorFace.SetActive(true);
				mirrorSpikeUp.SetActive(false);
				mirrorSpikeUpDiag.SetActive(false);
				mirrorSpikeStraight.SetActive(isHoldingWeapon || isProtected);
				mirrorSpikeDownDiag.SetActive(false);
				mirrorSpikeDown.SetActive(false);
			}
		}
		else if (movementDirection.z > 0.1f) // Up
		{
			if(faceUp != null) faceUp.SetActive(true);
			if (faceDown != null) faceDown.SetActive(false);
			if(faceUp != null && faceDown != null) face.SetActive(false);
			else face.SetActive(true);
			spikeUp.SetActive(isHoldingWeapon || isProtected);
			spikeUpDiag.SetActive(false);
			spikeStraight.SetActive(false);
			spikeDownDiag.SetActive(false);
			spikeDown.SetActive(false);
			
			if (mirrorFaceUp != null) mirrorFaceUp.SetActive(false);
			if (mirrorFaceDown != null) mirrorFaceDown.SetActive(true);
			if(mirrorFaceUp != null && faceDown != null)mirrorFace.SetActive(false);
			else mirrorFace.SetActive(true);
			mirrorSpikeUp.SetActive(false);
			mirrorSpikeUpDiag.SetActive(false);
			mirrorSpikeStraight.SetActive(false);
			mirrorSpikeDownDiag.SetActive(false);
			mirrorSpikeDown.SetActive(isHoldingWeapon || isProtected);
		}
		else if (movementDirection.z < -0.1f) // Down
		{
			if(faceUp != null) faceUp.SetActive(false);
			if (faceDown != null) faceDown.SetActive(true);
			if(faceUp != null && faceDown != null) face.SetActive(false);
			else face.SetActive(true);
			spikeUp.SetActive(false);
			spikeUpDiag.SetActive(false);
			spikeStraight.SetActive(false);
			spikeDownDiag.SetActive(false);
			spikeDown.SetActive(isHoldingWeapon || isProtected);
			
			if (mirrorFaceUp != null) mirrorFaceUp.SetActive(true);
			if (mirrorFaceDown != null) mirrorFaceDown.SetActive(false);
			if(mirrorFaceUp != null && faceDown != null)mirrorFace.SetActive(false);
			else mirrorFace.SetActive(true);
			mirrorSpikeUp.SetActive(isHoldingWeapon || isProtected);
			mirrorSpikeUpDiag.SetActive(false);
			mirrorSpikeStraight.SetActive(false);
			mirrorSpikeDownDiag.SetActive(false);
			mirrorSpikeDown.SetActive(false);
		}
		else // Straigth
		{
			if (faceUp != null) faceUp.SetActive(false);
			if (faceDown != null) faceDown.SetActive(false);
			if (faceUp != null && faceDown != null) face.SetActive(true);
			else face.SetActive(true);
			spikeUp.SetActive(false);
			spikeUpDiag.SetActive(false);
			spikeStraight.SetActive(isHoldingWeapon || isProtected);
			spikeDownDiag.SetActive(false);
			spikeDown.SetActive(false);
			
			if (mirrorFaceUp != null) mirrorFaceUp.SetActive(false);
			if (mirrorFaceDown != null) mirrorFaceDown.SetActive(false);
			if (mirrorFaceUp != null && faceDown != null) mirrorFace.SetActive(true);
			else mirrorFace.SetActive(true);
			mirrorSpikeUp.SetActive(false);
			mirrorSpikeUpDiag.SetActive(false);
			mirrorSpikeStraight.SetActive(isHoldingWeapon || isProtected);
			mirrorSpikeDownDiag.SetActive(false);
			mirrorSpikeDown.SetActive(false);
		}
		
		if (UIManager.mode == GameMode.Singleplayer) 
		{
			if (!isDead && Time.timeScale > 0 && stunTimer > 0) 
				SoundManager.Instance.playPlayerStunned();
			else 
				SoundManager.Instance.stopPlayerStunned();
			
			if (!isDead && Time.timeScale > 0 && isOnIce) 
				SoundManager.Instance.playIceSliding();
			else 
				SoundManager.Instance.stopIceSliding();
		}
		
		// Check if player is to be respawn
		if (elapsedTimeDead > 0 && isDead)
		{
			elapsedTimeDead -= Time.deltaTime;
			if (elapsedTimeDead <= 0)
				restartPlayer();
		}
		
		if (isDead && deadSprite.gameObject.activeInHierarchy)
		{
			Vector3 pos = transform.position;
			pos.y = -3.5f;
			switch (UIManager.theme)
			{
				case GameTheme.Forest:
					forest_bloodDeadParticleSystem.transform.position = pos;
					if (!forest_bloodDeadParticleSystem.isPlaying)
						forest_bloodDeadParticleSystem.Play();
					break;
				case GameTheme.Cavern:
					cavern_bloodDeadParticleSystem.transform.position = pos;
					if (!cavern_bloodDeadParticleSystem.isPlaying)
						cavern_bloodDeadParticleSystem.Play();
					break;
				case GameTheme.Ice:
					ice_bloodDeadParticleSystem.transform.position = pos;
					if (!ice_bloodDeadParticleSystem.isPlaying)
						ice_bloodDeadParticleSystem.Play();
					break;
			}
		}
		else
		{
			switch (UIManager.theme)
			{
				case GameTheme.Forest:
					if (forest_bloodDeadParticleSystem.isPlaying)
						forest_bloodDeadParticleSystem.Stop();
					break;
				case GameTheme.Cavern:
					if (cavern_bloodDeadParticleSystem.isPlaying)
						cavern_bloodDeadParticleSystem.Stop();
					break;
				case GameTheme.Ice:
					if (ice_bloodDeadParticleSystem.isPlaying)
						ice_bloodDeadParticleSystem.Stop();
					break;
			}
		}
			
		// Check if the player really wants to shoot
		if (inputEnabled && Time.timeScale > 0 && stunTimer <= 0 && isShootBlocked == false && input.isShootDown())
			shoot();
			
		// Control Stun
		if (stunTimer > 0) 
		{
			stunTimer -= Time.deltaTime;
			stunWalkTimer -= Time.deltaTime;
			if (stunWalkTimer <= 0) 
			{
				stunWalkTimer = stunWalkDelay;
				movementDirection = Random.insideUnitSphere;
				movementDirection.y = 0;
				movementDirection.Normalize();
			}
			isMoving = true;
			rigidbody.velocity = movementDirection * maxVelocity * 0.1f;
			if (stunTimer <= 0) 
			{
				isMoving = false;
				stunned.SetActive(false);
			}
		}
		
		// Control protection
		if (protectedTimer > 0)
		{
			protectedTimer -= Time.deltaTime;
			if (protectedTimer <= 0)
			{
				isProtected = false;
				playerShadow.gameObject.SetActive(true);
			}
		}
		// Control invulnerability after protection is broken
		if (invulTimer > 0)
		{
			invulTimer -= Time.deltaTime;
			if (invulTimer <= 0)
			{
				isInvul = false;
				invulHitSpike = PorcupineType.None;
			}
		}
		// Control reloading
		if (reloadTimer > 0)
		{
			reloadTimer -= Time.deltaTime;
			if (reloadTimer <= 0)
				isHoldingWeapon = true;
		}
		
		// Control player slow
		if (slowTimer > 0)
		{
			slowTimer -= Time.deltaTime;
			if (slowTimer <= 0)
				endSlowPlayer();
		}
		
		// Control bottle items
		if (reverseInputTimer > 0)
			reverseInputTimer -= Time.deltaTime;
		if (blockShootTimer > 0)
			blockShootTimer -= Time.deltaTime;
	}

	/**
	**
	** FixedUpdate, fixed time update
	**
	**/
	protected virtual void FixedUpdate()
	{
		if (isDead && !isOnIce)
		{
			rigidbody.drag = float.PositiveInfinity;
		}
		else
		{
			rigidbody.drag = 0;
		}
		// Check case the player is no dead, so we can move
		if (!isDead && stunTimer <= 0)
		{
			
			Vector3 position = rigidbody.position;
			position.y = 0.5f;
			rigidbody.position = position;
			rigidbody.transform.forward = Vector3.forward;
			isMoving = false;
			
			// Check case input is enabled and player is moving
			if (inputEnabled && Time.timeScale > 0 && !isBot)
			{
				// Set last move input direction so we can call that on Update method
				Vector3 input = Vector3.zero;
				input = this.input.getDirection();
				
				if (isInputReversed)
				{
					input.z = -input.z;
					input.x = -input.x;
				}

				// Check if the player is using joystick or mobile direction
				if (input != Vector3.zero)
				{
					isMoving = true;
					movementDirection = input;
					lastDirection = movementDirection;
					
					// If the player is colliding with any object, check if the movement direction is diminishing it
					if (isCollidingObstacle)
					{
						float verification = Vector3.Dot(obstacleNormal, input);
						if (verification < 0)
						{
							if (verification > -0.9f) // Colliding in diagonal
							{
			 					input =  Vector3.Cross(Vector3.Cross(obstacleNormal, input).normalized, obstacleNormal).normalized;
							}
						}
					}
					
					// Move the player
					if (isOnIce)
					{
						rigidbody.AddForce(input * acceleration, ForceMode.Acceleration);
						if (rigidbody.velocity.magnitude > maxVelocity)
						{
							rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
						}
					}
					else
					{
						rigidbody.velocity = input * maxVelocity;
						if (rigidbody.velocity.magnitude > maxVelocity)
						{
							rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
						}
					}
				}
				else
				{
					movementDirection = lastDirection;
					if (!isOnIce)
						rigidbody.velocity = Vector3.zero;
				}
			}
			else if (Time.timeScale > 0 && !isBot) 
			{
				movementDirection = lastDirection;
				if (!isOnIce)
					rigidbody.velocity = Vector3.zero;
			}
		}
		
		// Check if player is being pushed by a weapon
		if (isBeingPushed)
		{
			pushPlayerVelocity -= pushPlayerAcceleration * Time.deltaTime;
			// Move it back
			if (pushPlayerVelocity > 0)
			{
				// Update direction
				if (pushMovimentDirection != Vector3.zero)
				{
					isMoving = true;
					movementDirection = pushMovimentDirection.normalized;
					lastDirection = movementDirection;
					rigidbody.MovePosition(rigidbody.position + movementDirection * pushPlayerVelocity * Time.deltaTime);
				}
				else // Diagonal colliding
				{
					movementDirection = lastDirection;
				}
			}
			else // Call end
			{
				endPushPlayer();
			}
		}
	}	
	
	/**
	** LateUpdate method, called after the FixedUpdate
	*/
	protected virtual void LateUpdate()
	{
		Vector3 position = rigidbody.position;
		position.y = 0.5f;
		rigidbody.position = position;
	}
	
	/**
	**
	** Collision handler, to colidee with obstacles and other players
	**
	**/
	void OnCollisionEnter(Collision collision){
		// We know that it's a collider because the physics is the only one calling the function
		if (collision.collider.CompareTag("Obstacle") || collision.collider.CompareTag("Wall") || collision.collider.CompareTag("Wood") || collision.collider.CompareTag("Stone"))
		{
			endPushPlayer();
			// Set a first normal to be used on the following frames
			if (collision.contacts.Length > 0)
			{
				ContactPoint contact = collision.contacts[0];
				obstacleNormal = contact.normal.normalized;
				isCollidingObstacle = true;
			}
		}
	}
	
	void OnCollisionStay(Collision collision){
		if (collision.collider.CompareTag("Obstacle") || collision.collider.CompareTag("Wall") || collision.collider.CompareTag("Wood") || collision.collider.CompareTag("Stone"))
		{
			if (collision.contacts.Length > 0)
			{
				ContactPoint contact = collision.contacts[0];
				obstacleNormal = contact.normal.normalized;
				isCollidingObstacle = true;
			}
		}
	}
	
	void OnCollisionExit(Collision collision){
		
		if (collision.collider != null && (!isDead)) {
			if (collision.collider.CompareTag ("Obstacle") || collision.collider.CompareTag ("Wall") || collision.collider.CompareTag ("Wood") || collision.collider.CompareTag ("Stone")) {
				isCollidingObstacle = false;	
			}
		}
	}
	
	/**
	**
	** Trigger handlet to catch items on game
	**
	**/
	void OnTriggerEnter(Collider other)
	{
		
		if (other.isTrigger)
		{
			if (other.CompareTag("PortalPlayer")) 
			{
				Portal sourcePortal = other.collider.GetComponent<Portal>();
				Portal interactedPortal = sourcePortal.conectedPortal;
				Vector3 newPosition = interactedPortal.transform.position;
				newPosition += interactedPortal.transform.forward * 1.65f;
				// Update player position
				transform.position = newPosition;
				movementDirection = interactedPortal.transform.forward;
			}
			else if (other.CompareTag("Ice")) 
			{
				isOnIce = true;
				snowTrailParticle.Stop();
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.isTrigger)
		{
			if (other.CompareTag("Ice"))
			{
				isOnIce = false;
				if (snowTrailParticle != null)
					snowTrailParticle.Play();
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if (!isDead && !isProtected) {
			if (other.CompareTag("Skull")) {
				if (Vector3.Distance (transform.position, other.transform.position) <= 1.8f) {
					Skull skull = other.gameObject.GetComponent<Skull> ();
					// Check if the skull is really active (avoid calling twice in frame leading to catch points twice)
					if (skull != null && skull.gameObject.activeInHierarchy) {
						if (skull.porcupineType == type || skull.isFree || skull.porcupineType == PorcupineType.None) {
							ParticleManager.Instance.playScore (type, new Vector3 (skull.transform.position.x, 5f, skull.transform.position.z));
							// Desactive it (it has a small delay on calling to avoid possible bugs)
							skull.deactivateSkull ();
							SoundManager.Instance.playPlayerPickupPoint ();
							skulls++;
						}
					}
				}
			} else if (other.CompareTag ("Item")) {
				if (Vector3.Distance (transform.position, other.transform.position) <= 1.8f) {
					BaseItem item = other.gameObject.GetComponent<BaseItem> ();
					// Check if it's really active (avoid bug)
					if (item != null && item.gameObject.activeInHierarchy) {
						// Get attributes
						if (item.currentType == ItemTypes.Stun) {
							PlayerCollection.Instance.stunPlayers (type);
						} else if (item.currentType == ItemTypes.Slow) {
							PlayerCollection.Instance.slowPlayers (type);
						} else if (item.currentType == ItemTypes.Helmet) {
							helmet.color = Color.white;
							helmet.gameObject.SetActive (true);
							if (UIManager.theme == GameTheme.Ice) {
								mirrorHelmet.color = Color.white;
								mirrorHelmet.gameObject.SetActive(true);
							}
						} else if (item.currentType == ItemTypes.Controls) {
							PlayerCollection.Instance.reverseInputPlayers(type);
						} else if (item.currentType == ItemTypes.Shoots) {
							PlayerCollection.Instance.blockShootPlayers(type);
						}
						item.destroyItem ();
					}
				}
			}
		}
	}
	
	/**
	** Load colors of the player material
	*/
	void loadPlayerMaterial()
	{
		string colorTex = string.Empty;
		string whiteColorMat = string.Empty;
		
		switch (type)
		{
			case PorcupineType.Blue:
				whiteColorMat = "Materials/Blue_UV";
				colorTex = "Textures/Blue_UV";
				break;
			case PorcupineType.Green:
				whiteColorMat = "Materials/Green_UV";
				colorTex = "Textures/Green_UV";
				break;
			case PorcupineType.Red:
				whiteColorMat = "Materials/Red_UV";
				colorTex = "Textures/Red_UV";
				break;
			case PorcupineType.Yellow:
				whiteColorMat = "Materials/Yellow_UV";
				colorTex = "Textures/Yellow_UV";
				break;
			case PorcupineType.Orange:
				whiteColorMat = "Materials/Orange_UV";
				colorTex = "Textures/Orange_UV";
				break;
			case PorcupineType.Pink:
				whiteColorMat = "Materials/Pink_UV";
				colorTex = "Textures/Pink_UV";
				break;
		}
		playerMaterial = (Material)Resources.Load(whiteColorMat);
		playerMaterial.SetColor("_Color", new Color(1, 1, 1, 0));
		playerMaterial.SetTexture("_MainTex", (Texture2D)Resources.Load(colorTex));
		helmet.color = new Color(1, 1, 1, 0f);
	}
	
	public void hideHelmet(PorcupineType porcunipine) {
		helmet.gameObject.SetActive(false);
		mirrorHelmet.gameObject.SetActive (false);
		
		isInvul = true;
		invulHitSpike = porcunipine;
		invulTimer = invulDuration;
	}
	
	/**
	** Responsible for restart player
	*/
	public virtual void restartPlayer()
	{
		elapsedTimeDead = respawTime;
		collider.enabled = true;
		isCollidingObstacle = false;
		// Reset protection timer
		isProtected = true;
		protectedTimer = protectedDuration;
		// Reset reloading timer
		isHoldingWeapon = false;
		reloadTimer = reloadDuration;
		isDead = false;
		inputEnabled = true;
		isMoving = false;
		isRunning = false;
		isBeingPushed = false;
		isOnIce = false;
		
		currentPowerUpType = PowerUpType.None;
		deactivatePowerUp();
		killStreak = 0;
		
		// Clear stun
		stunTimer = 0;
		stunCount = 0;
		stunned.SetActive (false);
		slowTimer = 0;
		endSlowPlayer();
		reverseInputTimer = 0;
		blockShootTimer = 0;
		
		// Set player dead
		playerShadow.gameObject.SetActive(false);
		model.gameObject.SetActive(true);
		mirrorModel.gameObject.SetActive(UIManager.theme == GameTheme.Ice);
		iceTrail.gameObject.SetActive(UIManager.theme == GameTheme.Ice);
		deadSprite.gameObject.SetActive(false);
		mirror_deadSprite.gameObject.SetActive(false);
		obstacleCollider.SetActive(true);
		model.SetBool("isRunning", false);
		
		iceTrail.time = -1f;
		Invoke("resetTrails", 0.01f);
		
		// Turn on helmets
		if (UIManager.mode == GameMode.Deathmatch && UIManager.lastManHelmets) {
			helmet.gameObject.SetActive(true);
			if (UIManager.theme == GameTheme.Ice)
				mirrorHelmet.gameObject.SetActive(true);
		} else {
			helmet.gameObject.SetActive(false);
			mirrorHelmet.gameObject.SetActive(false);
		}
		
		killerPlayerType = PorcupineType.None;
		weapon.hideWeapon();
		movementDirection = Vector3.zero;
		lastDirection = Vector3.left;
		transform.position = respawPosition;
		isRespawning = true;
	}
	
	void resetTrails() {
		iceTrail.time = 0.8f;
	}
	
	/**
	** Responsible for activating the new power  up
	*/
	public void activatePowerUp(PowerUpType type)
	{
		// The spike that is out ends a Longshot when it stops, so the power up waits for the pickup
		if (weapon.gameObject.activeInHierarchy)
		{
			nextPowerUpType = type;
			return;
		}
		currentPowerUpType = type;
		powerupPlaceholder.SetActive(isPowerUpActive);
		Debug.Log ("Power Up Activated");
	}
	
	public void deactivatePowerUp()
	{
		if (isPowerUpActive)
		{
			currentPowerUpType = PowerUpType.None;
			powerupPlaceholder.SetActive(isPowerUpActive);
			Debug.Log ("Power Up Deactivated");
		}
	}
	
	/**
	** Fire a shoot if possible
	*/
	public void shoot()
	{
		if (!isDead && Time.timeScale > 0 && isHoldingWeapon)
		{
			RaycastHit info;
			bool shot = true;
			if (Physics.Raycast(transform.position, movementDirection, out info, 1.5f) && !info.collider.isTrigger)
			{
				if (info.collider.CompareTag("Obstacle") || info.collider.CompareTag("Wall") || info.collider.CompareTag("Wood") || info.collider.CompareTag("Stone") || info.collider.CompareTag("Portal") || info.collider.CompareTag("Ice"))
				{
					shot = false;
				}
				else if (info.collider.CompareTag("Enemy"))
				{
					weapon.killEnemy(info);
				}
			}
			
			if (shot)
			{
				if (!weapon.gameObject.activeInHierarchy)
				{
					isHoldingWeapon = currentPowerUpType == PowerUpType.MultiShot && weapon.powerUpMultiShotCharges > 0;
					shootDirection = movementDirection;
					weapon.shootWeapon(shootDirection);
				}			
			}
		}
	}
	
	/**
	** Show the right dead sprite
	*/
	void showDeadSprite()
	{
		deadSprite.gameObject.SetActive(true);
		mirror_deadSprite.gameObject.SetActive(true);
		string deadSpriteName = string.Empty;
		if (isHoldingWeapon)
		{
			switch (type)
			{
				case PorcupineType.Yellow:
					deadSpriteName = "Yellow_Dead";
					break;
				case PorcupineType.Blue:
					deadSpriteName = "Blue_Dead";
					break;
				case PorcupineType.Green:
					deadSpriteName = "Green_Dead";
					break;
				case PorcupineType.Red:
					deadSpriteName = "Red_Dead";
					break;
				case PorcupineType.Orange:
					deadSpriteName = "Orange_Dead";
					break;
				case PorcupineType.Pink:
					deadSpriteName = "Pink_Dead";
					break;
			}
		}
		else
		{
			switch (type)
			{
				case PorcupineType.Yellow:
					deadSpriteName = "Yellow_Dead_NoSpike";
					break;
				case PorcupineType.Blue:
					deadSpriteName = "Blue_Dead_NoSpike";
					break;
				case PorcupineType.Green:
					deadSpriteName = "Green_Dead_NoSpike";
					break;
				case PorcupineType.Red:
					deadSpriteName = "Red_Dead_NoSpike";
					break;
				case PorcupineType.Orange:
					deadSpriteName = "Orange_Dead_NoSpike";
					break;
				case PorcupineType.Pink:
					deadSpriteName = "Pink_Dead_NoSpike";
					break;
			}
		}
		deadSprite.SetSprite(deadSpriteName);
		mirror_deadSprite.SetSprite(deadSpriteName);
	}
	
	/**
	** Method responsible for receiving the weapon again
	*/
	public void holdWeapon()
	{
		if (!isDead)
		{
			SoundManager.Instance.playSpikePickup();
			ParticleManager.Instance.playPickUpSpike(type, pickupSpike.position);
			isHoldingWeapon = true;
			if (nextPowerUpType != PowerUpType.None)
			{
				activatePowerUp(nextPowerUpType);
				nextPowerUpType = PowerUpType.None;
			}
		}
	}
	
	/**
	** Responsible for killing the player
	*/
	void killPlayer()
	{
		deaths++;
		deathPosition = transform.position;
		isDead = true;
		inputEnabled = false;
		model.gameObject.SetActive(false);
		mirrorModel.gameObject.SetActive(false);
		isMoving = false;
		stunned.SetActive (false);
		stunTimer = 0f;
		deactivatePowerUp();
		nextPowerUpType = PowerUpType.None;
		showDeadSprite();
		elapsedTimeDead = -1;
		if (UIManager.mode == GameMode.Arena)
			elapsedTimeDead = respawTime;
		if (UIManager.mode == GameMode.Singleplayer)
		{
			EnemyManager.Instance.endGame(this);
			SoundManager.Instance.playPlayerDeathSingleplayer();
		} else {
			SoundManager.Instance.playPlayerDeath();
		}
	}
	
	/**
	** Kill the player by the hit of an Weapon
	*/
	public void killPlayerByWeapon(Vector3 weaponDirection, Player playerKiller)
	{
		if (!isDead && !isProtected)
		{
			killPlayer();
			killerPlayerType = playerKiller.type;
			pushPlayerAcceleration = 15f;
			pushPlayerVelocity = 7.5f;
			pushPlayerDirection(weaponDirection);
		}
	}
	
	/**
	** Kill the player by an enemy (Stage mode)
	*/
	public void killPlayerByEnemy()
	{
		if (!isDead && !isProtected)
			killPlayer();
	}
	
	public void stun() {
		if (!isProtected && !isDead && !stunned.activeInHierarchy) {
			stunCount++;
			isMoving = false;
			stunTimer = stunDuration;
			rigidbody.velocity = Vector3.zero;
			SoundManager.Instance.playCavernRockHitPlayer();
			stunned.SetActive(true);
		}
	}
	
	/**
	** Push the player by the hit of an Weapon with low power push
	*/
	public void pushPlayer(Vector3 pushDirection)
	{
		pushPlayerAcceleration = 15f;
		pushPlayerVelocity = 4f;
		pushPlayerDirection(pushDirection);
	}
	
	/**
	** Push the player by the hit of an Weapon
	*/
	void pushPlayerDirection(Vector3 pushDirection)
	{
		inputEnabled = false;
		isBeingPushed = true;
		pushMovimentDirection = pushDirection;
	}
	
	/**
	** Finalize the pusher, and check if the player was killed, so it'll show the death effect
	*/
	void endPushPlayer()
	{
		if (isBeingPushed)
		{
			isBeingPushed = false;
			inputEnabled = true;
			pushMovimentDirection = Vector3.forward;
			if (isDead && UIManager.mode == GameMode.Arena)
			{
				hideDeadSprite();
				
				SkullGenerator.Instance.createSkullPlayer(transform.position, killerPlayerType, new Vector3(1,1,1), type == killerPlayerType);
				killerPlayerType = PorcupineType.None;
			}
			playerShadow.gameObject.SetActive(false);
		}
	}
	
	/**
	** Function to hide dead sprite
	*/
	public void hideDeadSprite()
	{
		rigidbody.velocity = Vector3.zero;
		collider.enabled = false;
		deadSprite.gameObject.SetActive(false);
		mirror_deadSprite.gameObject.SetActive(false);
		obstacleCollider.SetActive(false);
		
	}
	
	/**
	** Method to register the kind of death, for a kill, for example
	*/
	public void setDeathReport(DeathType type, Vector3 deathPos)
	{
	}
	
	public void playCloseCallParticles(Vector3 position, Vector3 direction) 
	{
		if (!isDead && !isProtected) 
		{
			ParticleManager.Instance.playCloseCall(type, new Vector3(position.x, 3f, position.z), direction);
			SoundManager.Instance.playSoundCloseCall();
			BackgroundWolverines.Instance.shakeCloseCall();
		}
	}
	
	/**
	** Method used by Slow bottle item
	*/
	public void slowPlayer()
	{
		slowTimer = 3.0f;
		maxVelocity = maxVelocity / 10f;
		acceleration = acceleration / 10f;
	}
	
	void endSlowPlayer()
	{
		maxVelocity = 10.0f;
		acceleration = 30;
	}
	
	/**
	** Method used by Reverse input bottle item
	*/
	public void reversePlayerInput()
	{
		reverseInputTimer = 3.0f;
	}
	
	/**
	** Method used by Block shot bottle item
	*/
	public void blockPlayerShoot()
	{
		blockShootTimer = 3.0f;
	}
	
	/*
	** Function used to fade to a minimum valueand return to 1 again
	*/
	IEnumerator fadePlayers()
	{
		Color[] colors = new Color[2] { new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0)};
		float durationTimer = protectedTimer / 10f;
		for (int colorValues = 0; colorValues < 10; colorValues++)
		{
			StartCoroutine(fadeToColors(colors, durationTimer, false));
			yield return new WaitForSeconds(durationTimer);
		}
	}
	
	// Function used to animate the variation of player alpha
	IEnumerator fadeToColors(Color[] colors, float timer, bool repeat)
	{
		if(colors.Length > 1)
		{
			timer = timer / colors.Length;
			int index = 0;
			while(true)
			{
				float t = 0;
				while(t < 1) 
				{
					t += Time.deltaTime * (1.0f / timer);
					Color color = Color.Lerp(colors[index], colors[(index + 1) % colors.Length], t);
					playerMaterial.SetColor("_Color", color);
					if (helmet.gameObject.activeInHierarchy) {
						helmet.color = color;
					}
					yield return 0;
				}
				// Change for reapeat 
				index = (index + 1) % colors.Length;
				if(!repeat && index == 0)
				{
					break;
				}
			}
		}
	}
}
