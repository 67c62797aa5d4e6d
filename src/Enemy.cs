/*
 * Runs one enemy through its life. activate places the enemy, updates the shared static counters
 * and enters Spawn, and Update counts the spawn timer down before finishActivate reveals the model
 * and collider. kill updates the counters, retunes EnemyManager at fixed kill counts and starts a
 * DeadPush slide. Update then drives doPushMovement each frame until endPushEnemy deactivates the
 * object and leaves a skull, after which activate can bring the same object back. The static
 * counters are shared by every Enemy instance. FixedUpdate measures speed from position change to
 * drive running animations and dust or snow, and LateUpdate pins height and mirrors the sprites.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
  public enum EnemyAction
  {
    None = 0,
    KeepFollowing = 1,
    Pathfinding = 2,
    DoNothing = 3,
    Move = 4,
    HitExplosion = 5,
    Spawn = 6,
    Dead = 7,
    DeadPush = 8,
  }

  public enum EnemyType
  {
    Minion = 0,
    MinionFast = 1,
    Shield = 2,
    Helmet = 3,
    Charge = 4,
    Ghost = 5,
    Groundhog = 6,
    GroundhogHelmet = 7,
  }

  /// <summary>
  /// These game-wide tallies are shared by every Enemy instance; kill compares totalEnemiesKilled
  /// against the exact values 1, 3, 12 and 70 to retune EnemyManager once as each value is reached.
  /// </summary>
  public static int totalEnemiesKilled = 0;
  public static int totalEnemiesAlive = 0;
  public static int totalMinionsCreated = 0;
  public static int totalShieldCreated = 0;
  public static int totalHelmetCreated = 0;
  public static int totalFastCreated = 0;
  public static int totalChargeCreated = 0;
  public static int totalGroundhogCreated = 0;
  public static int totalGroundhogHelmetCreated = 0;

  /// <summary>
  /// Each of these is incremented in activate and decremented in kill for its type, and kill's
  /// guards keep it from going below zero.
  /// </summary>
  public static int totalMinionAlive = 0;
  public static int totalFastAlive = 0;
  public static int totalShieldAlive = 0;
  public static int totalHelmetAlive = 0;
  public static int totalChargeAlive = 0;

  /// <summary>
  /// activate sets the spawned type's skip counter to zero and adds one to each of the other four,
  /// so a counter holds how many other-type activations have happened since that type last spawned.
  /// For example, Minion, Shield, Shield leaves totalMinionSkipped at 2.
  /// </summary>
  public static int totalMinionSkipped = 0;
  public static int totalFastSkipped = 0;
  public static int totalShieldSkipped = 0;
  public static int totalHelmetSkipped = 0;
  public static int totalChargeSkipped = 0;

  /// <summary>
  /// While a cooldown is positive, each activate resets that type's skip counter before the type
  /// branch runs and then lowers the cooldown by one. With minionCooldown 2, two Shield activations
  /// each leave totalMinionSkipped at 1 instead of letting it climb to 2.
  /// </summary>
  public static int minionCooldown = 0;
  public static int shieldCooldown = 0;
  public static int fastCooldown = 0;
  public static int helmetCooldown = 0;
  public static int chargeCooldown = 0;

  #region Attributes

  [HideInInspector]
  public EnemyAction currentAction;

  /// <summary>
  /// Holds the position from the previous FixedUpdate, which is used to compute currentVelocity.
  /// </summary>
  protected Vector3 lastPosition = Vector3.zero;

  protected float currentVelocity;

  /// <summary>
  /// These are only starting values, because pushEnemy sets acceleration 15 and velocity 8 on every
  /// kill. With those values the slide lasts about 8/15 ≈ 0.53 s and covers roughly 8²/(2·15) ≈ 2.1
  /// units.
  /// </summary>
  protected float pushEnemyAcceleration = 27.5f;
  protected float pushEnemyVelocity = 15.0f;
  protected Vector3 pushMovimentDirection = Vector3.forward;

  /// <summary>
  /// elapsedSpawnTimer counts down in Update during Spawn, and both activate and finishActivate
  /// reset it to spawnTimer.
  /// </summary>
  protected float spawnTimer = 1.5f;
  protected float elapsedSpawnTimer = 1.5f;

  protected float deathFeedbackTimer = 0.4f;

  public TrailRenderer iceTrail;

  public ParticleSystem hitSmokeParticleSystem;
  public ParticleSystem spawnParticleSystem;
  public ParticleSystem dustParticleSystem;
  public ParticleSystem snowTrailParticleSystem;
  public ParticleSystem forest_bloodDeadParticleSystem;
  public ParticleSystem ice_bloodDeadParticleSystem;
  public ParticleSystem cavern_bloodDeadParticleSystem;

  public GameObject shadow;

  public Animator enemyAnimator;
  public Animator mirrorAnimator;

  public Transform modelTransform;
  
  public GameObject deadSprite;
  
  /// <summary>
  /// hitSmokeTimer is set to hitSmokeDelay on player contact; Update turns smoke emission off on
  /// the frame the timer crosses zero.
  /// </summary>
  protected float hitSmokeDelay = 2.0f;
  protected float hitSmokeTimer;

  /// <summary>
  /// activate sets this to 0.5 s, and Fast sets it to 1.0 s. FixedUpdate lowers it only while the
  /// enemy is in a movement state, and Fast waits for it to run out before playing its running
  /// sound.
  /// </summary>
  protected float timerRespawn;

  /// <summary>
  /// Stores the running flag last sent to the animators, so SetBool is called only when the flag
  /// changes.
  /// </summary>
  private bool isRunning;

  private Vector3 startDeadSpritePosition;
  #endregion Attributes

  #region Properties

  [HideInInspector]
  public EnemyType currentType;

  /// <summary>
  /// The Ice trigger's enter and exit set and clear this flag, and activate clears it.
  /// </summary>
  [HideInInspector]
  public bool isOnIce;

  #endregion Properties

  #region Methods

  /// <summary>
  /// Emission starts off so no system emits before activate or the speed check in FixedUpdate turns
  /// it on; subclasses call base.Awake and then set currentType.
  /// </summary>
  protected virtual void Awake()
  {
    spawnParticleSystem.enableEmission = false;
    hitSmokeParticleSystem.enableEmission = false;
    dustParticleSystem.enableEmission = false;
    snowTrailParticleSystem.enableEmission = false;
  }

  protected virtual void Start()
  {

  }

  protected virtual void Update()
  {
    if (hitSmokeTimer > 0)
    {
      hitSmokeTimer -= Time.deltaTime;

      if (hitSmokeTimer <= 0)
      {
        hitSmokeParticleSystem.enableEmission = false;
      }
    }

    // The current theme's blood system is stopped whenever the enemy is not in DeadPush;
    // doPushMovement is the code that starts it.
    if (currentAction != EnemyAction.DeadPush)
    {
      if (UIManager.theme == GameTheme.Forest)
      {
        if (forest_bloodDeadParticleSystem.isPlaying)
        {
          forest_bloodDeadParticleSystem.Stop();
        }
      }
      else if (UIManager.theme == GameTheme.Cavern)
      {
        if (cavern_bloodDeadParticleSystem.isPlaying)
        {
          cavern_bloodDeadParticleSystem.Stop();
        }
      }
      else if (UIManager.theme == GameTheme.Ice)
      {
        if (ice_bloodDeadParticleSystem.isPlaying)
        {
          ice_bloodDeadParticleSystem.Stop();
        }
      }
    }

    // With spawnTimer 1.5, the model and collider appear on the first frame after about 1.5 s of
    // countdown; finishActivate resets the timer but leaves currentAction unchanged.
    if (currentAction == EnemyAction.Spawn)
    {
      if (elapsedSpawnTimer > 0.0f)
      {
        elapsedSpawnTimer -= Time.deltaTime;
      }
      else
      {
        finishActivate();
      }
    }
    else if (currentAction == EnemyAction.DeadPush)
    {
      // The death slide runs in Update with the frame's Time.deltaTime rather than in FixedUpdate.
      doPushMovement();
    }
  }

  protected virtual void FixedUpdate()
  {
    // Inside FixedUpdate, Time.deltaTime is the fixed timestep. Moving 0.2 units in a 0.02 s step
    // gives 10 units/s, and anything above 0.1 counts as running.
    float distance = Vector3.Distance(transform.position, lastPosition);
    lastPosition = transform.position;
    currentVelocity = distance / Time.deltaTime;

    bool running = (currentVelocity > 0.1f);
    if (running != isRunning)
    {
      isRunning = running;

      if (enemyAnimator != null)
      {
        enemyAnimator.SetBool("isRunning", isRunning);
      }

      if (mirrorAnimator != null)
      {
        mirrorAnimator.SetBool("isRunning", isRunning);
      }
    }

    // The theme picks which ground effect follows movement: snow trail on Ice, dust on the other
    // themes.
    if (UIManager.theme == GameTheme.Ice)
    {
      snowTrailParticleSystem.enableEmission = (currentVelocity > 0.1f);
    }
    else
    {
      dustParticleSystem.enableEmission = (currentVelocity > 0.1f);
    }

    // The timer holds its value during Spawn and DeadPush and counts down only while the enemy is
    // moving.
    if ((currentAction == EnemyAction.Move) ||
        (currentAction == EnemyAction.Pathfinding) ||
        (currentAction == EnemyAction.KeepFollowing))
    {
      if (timerRespawn > 0)
      {
        timerRespawn -= Time.deltaTime;
      }
    }
  }

  protected virtual void LateUpdate()
  {
    // Height is forced to 0.5 every LateUpdate, so whatever physics did to y during the frame is
    // undone.
    Vector3 position = rigidbody.position;
    position.y = 0.5f;
    rigidbody.position = position;

    // World rotation is zeroed so the sprites ignore the body's turning. The x scale then mirrors
    // them by heading: forward (−1,0,0) gives +1 and forward (1,0,0) gives −1.
    shadow.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    modelTransform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    modelTransform.localScale = new Vector3(transform.forward.x < 0.0f ? +1 : -1, 1, 1);

    deadSprite.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    deadSprite.transform.localScale = new Vector3(transform.forward.x < 0.0f ? +1 : -1, 1, 1);
  }

  protected virtual void OnCollisionEnter(Collision collision)
  {
    if (collision.collider.CompareTag("Player"))
    {
      // A corpse in DeadPush cannot kill. The isDead check means only the first hit on a live
      // player sets deathType, and a type without a branch here, such as Ghost, leaves deathType
      // unchanged before killPlayerByEnemy.
      if (currentAction != EnemyAction.DeadPush)
      {
        hitSmokeTimer = hitSmokeDelay;
        hitSmokeParticleSystem.enableEmission = true;

        Player player = collision.rigidbody.GetComponent<Player>();

        if (player.isDead == false)
        {
          if (currentType == EnemyType.Minion)
          {
            player.deathType = DeathType.WolverineMinion;
          }
          else if (currentType == EnemyType.MinionFast)
          {
            player.deathType = DeathType.WolverineMinionFast;
          }
          else if (currentType == EnemyType.Shield)
          {
            player.deathType = DeathType.WolverineShield;
          }
          else if (currentType == EnemyType.Helmet)
          {
            player.deathType = DeathType.WolverineHelmet;
          }
          else if (currentType == EnemyType.Charge)
          {
            player.deathType = DeathType.WolverineCharge;
          }
          else if (currentType == EnemyType.Groundhog)
          {
            player.deathType = DeathType.WolverineGroundhog;
          }
          else if (currentType == EnemyType.GroundhogHelmet)
          {
            player.deathType = DeathType.WolverineGroundhogHelmet;
          }

          player.killPlayerByEnemy();
        }
      }
    }
  }
  
  /// <summary>
  /// Unlike OnCollisionEnter, this runs in every state; it refreshes the smoke timer on each
  /// physics step of contact and calls the game-over sound each time.
  /// </summary>
  void OnCollisionStay(Collision collision)
  {
    if (collision.collider.CompareTag("Player"))
    {
      hitSmokeTimer = hitSmokeDelay * 1;
      hitSmokeParticleSystem.enableEmission = true;
      SoundManager.Instance.playPlayerGameOverWolv();
    }
  }

  void OnTriggerEnter(Collider other) 
  {
    // While inside an Ice trigger the snow trail is stopped and the sliding sound plays;
    // OnTriggerExit reverses both.
    if (other.CompareTag("Ice"))
    {
      isOnIce = true;
      SoundManager.Instance.playIceSliding();

      if (snowTrailParticleSystem != null)
      {
        snowTrailParticleSystem.Stop();
      }
    }
  }

  void OnTriggerExit(Collider other) 
  {
    if (other.CompareTag("Ice"))
    {
      isOnIce = false;
      SoundManager.Instance.stopIceSliding();

      if (snowTrailParticleSystem != null)
      {
        snowTrailParticleSystem.Play();
      }
    }
  }

  /// <summary>
  /// Counters are updated first, then per-instance state is reset, and the model stays hidden and
  /// collider-less until finishActivate.
  /// </summary>
  public virtual void activate(Vector3 enemyPosition)
  {
    lastPosition = transform.position;

    totalEnemiesAlive++;
    if (minionCooldown > 0)
    {
      totalMinionSkipped = 0;
      minionCooldown--;
    }
    if (shieldCooldown > 0)
    {
      totalShieldSkipped = 0;
      shieldCooldown--;
    }
    if (fastCooldown > 0)
    {
      totalFastSkipped = 0;
      fastCooldown--;
    }
    if (helmetCooldown > 0)
    {
      totalHelmetSkipped = 0;
      helmetCooldown--;
    }
    if (chargeCooldown > 0)
    {
      totalChargeSkipped = 0;
      chargeCooldown--;
    }

    if (currentType == EnemyType.Minion)
    {
      totalMinionAlive++;
      totalMinionsCreated++;
      totalMinionSkipped = 0;
      totalShieldSkipped++;
      totalFastSkipped++;
      totalHelmetSkipped++;
      totalChargeSkipped++;

      SoundManager.Instance.playSmallWolvGrowl();
    }
    else if (currentType == EnemyType.Shield)
    {
      totalShieldAlive++;
      totalShieldCreated++;
      totalMinionSkipped++;
      totalShieldSkipped = 0;
      totalFastSkipped++;
      totalHelmetSkipped++;
      totalChargeSkipped++;

      SoundManager.Instance.playBigWolvGrowl();

      // The first Shield ever created drops maxEnemies to 1. Fast and Helmet do the same, and kill
      // raises the limit again when that first one dies.
      if (totalShieldCreated == 1)
      {
        EnemyManager.Instance.maxEnemies = 1;
      }
    }
    else if (currentType == EnemyType.MinionFast)
    {
      totalFastAlive++;
      totalFastCreated++;
      totalMinionSkipped++;
      totalShieldSkipped++;
      totalFastSkipped = 0;
      totalHelmetSkipped++;
      totalChargeSkipped++;

      if (totalFastCreated == 1)
      {
        EnemyManager.Instance.maxEnemies = 1;
      }

      SoundManager.Instance.playFastWolvSpawn();
    }
    else if (currentType == EnemyType.Helmet)
    {
      totalHelmetAlive++;
      totalHelmetCreated++;
      totalMinionSkipped++;
      totalShieldSkipped++;
      totalFastSkipped++;
      totalHelmetSkipped = 0;
      totalChargeSkipped++;

      if (totalHelmetCreated == 1)
      {
        EnemyManager.Instance.maxEnemies = 1;
      }

      SoundManager.Instance.playSmallWolvGrowl();
    }
    else if (currentType == EnemyType.Charge)
    {
      totalChargeAlive++;
      totalChargeCreated++;
      totalMinionSkipped++;
      totalShieldSkipped++;
      totalFastSkipped++;
      totalHelmetSkipped++;
      totalChargeSkipped = 0;

      SoundManager.Instance.playBigWolvGrowl();
    }

    timerRespawn = 0.5f;
    isOnIce = false;
    transform.position = enemyPosition;
    currentAction = EnemyAction.Spawn;
    elapsedSpawnTimer = spawnTimer;

    // Clearing removes particles left over from the previous life before the spawn effect begins
    // at the new position.
    spawnParticleSystem.Clear();
    dustParticleSystem.Clear();
    snowTrailParticleSystem.Clear();

    spawnParticleSystem.enableEmission = true;
    spawnParticleSystem.transform.position = transform.position;

    hitSmokeParticleSystem.enableEmission = false;
    hitSmokeTimer = 0.0f;

    shadow.SetActive(false);
    modelTransform.collider.enabled = false;
    modelTransform.gameObject.SetActive(false);

    // This is needed on reuse, because endPushEnemy deactivated the whole object.
    gameObject.SetActive(true);

    // The negative trail time is restored to 0.8 about 0.01 s later by resetTrails. Because Invoke
    // finds resetTrails by its string name, a rename must update that string too.
    iceTrail.time = -1.0f;
    Invoke("resetTrails", 0.01f);

    // The mirror animator and ice trail are shown only in the Ice theme.
    if (mirrorAnimator != null)
    {
      mirrorAnimator.gameObject.SetActive((UIManager.theme == GameTheme.Ice));
    }

    iceTrail.gameObject.SetActive((UIManager.theme == GameTheme.Ice));

    if (deadSprite != null)
    {
      deadSprite.gameObject.SetActive(false);
    }
  }

  private void resetTrails()
  {
    iceTrail.time = 0.8f;
  }

  /// <summary>
  /// Ends the spawn phase by stopping the spawn effect, resetting the timer and turning the shadow,
  /// model and collider back on.
  /// </summary>
  protected virtual void finishActivate()
  {
    spawnParticleSystem.enableEmission = false;
    elapsedSpawnTimer = spawnTimer;
    shadow.SetActive(true);

    modelTransform.collider.enabled = true;
    modelTransform.gameObject.SetActive(true);
  }

  /// <summary>
  /// Each threshold test uses equality, so it fires once as totalEnemiesKilled passes through that
  /// value. At the first kill maxEnemies becomes 5, and at 70 it becomes 15 with two fast enemies
  /// allowed.
  /// </summary>
  public virtual void kill(Vector3 weaponDirection)
  {
    if (totalEnemiesAlive > 0)
    {
      totalEnemiesAlive--;
    }

    totalEnemiesKilled++;

    if (totalEnemiesKilled == 1)
    {
      EnemyManager.Instance.maxEnemies = 5;
    }
    if (totalEnemiesKilled == 3)
    {
      EnemyManager.Instance.probabilityMoreEnemies = 60;
    }
    if (totalEnemiesKilled == 12)
    {
      EnemyManager.Instance.probabilityMoreEnemies = 60;
    }
    if (totalEnemiesKilled == 70)
    {
      EnemyManager.Instance.maxEnemies = 15;
      EnemyManager.Instance.maxNumberFasts = 2;
    }

    if (currentType == EnemyType.Minion)
    {
      if (totalMinionAlive > 0)
      {
        totalMinionAlive--;
      }

      SoundManager.Instance.playSmallWolvDeath();
    }
    else if (currentType == EnemyType.MinionFast)
    {
      if (totalFastAlive > 0)
      {
        totalFastAlive--;
      }

      // totalFastCreated still equal to 1 means this is the first Fast ever created; its death
      // undoes the maxEnemies 1 limit that activate set, raising the limit to 7.
      if (totalFastCreated == 1)
      {
        EnemyManager.Instance.maxEnemies = 7;
        EnemyManager.Instance.probabilityMoreEnemies = 80;
      }

      SoundManager.Instance.stopFastWolvRunning();
      SoundManager.Instance.playFastWolvDeath();
    }
    else if (currentType == EnemyType.Shield)
    {
      if (totalShieldAlive > 0)
      {
        totalShieldAlive--;
      }

      if (totalShieldCreated == 1)
      {
        EnemyManager.Instance.maxEnemies = 5;
        EnemyManager.Instance.probabilityMoreEnemies = 80;
      }

      SoundManager.Instance.playBigWolvDeath();
    }
    else if (currentType == EnemyType.Helmet)
    {
      if (totalHelmetAlive > 0)
      {
        totalHelmetAlive--;
      }

      if (totalHelmetCreated == 1)
      {
        EnemyManager.Instance.maxEnemies = 5;
        EnemyManager.Instance.probabilityMoreEnemies = 80;
      }

      SoundManager.Instance.playSmallWolvDeath();
    }
    else if (currentType == EnemyType.Charge)
    {
      if (totalChargeAlive > 0)
      {
        totalChargeAlive--;
      }

      SoundManager.Instance.playBigWolvDeath();
    }

    // pushEnemy switches to DeadPush. The live model and collider are then swapped for the dead
    // sprite, which slides until endPushEnemy.
    pushEnemy(weaponDirection);

    modelTransform.collider.enabled = false;
    modelTransform.gameObject.SetActive(false);

    if (deadSprite != null)
    {
      deadSprite.gameObject.SetActive(true);
    }
  }

  public virtual void doPushMovement()
  {
    Vector3 pos = transform.position;
    // The blood effect sits at a fixed height of −3.5 under the enemy's current x and z and
    // follows it during the slide.
    pos.y = -3.50f;

    if (UIManager.theme == GameTheme.Forest)
    {
      forest_bloodDeadParticleSystem.transform.position = pos;

      if (!forest_bloodDeadParticleSystem.isPlaying)
      {
        forest_bloodDeadParticleSystem.Play();
      }
    }
    else if (UIManager.theme == GameTheme.Cavern)
    {
      cavern_bloodDeadParticleSystem.transform.position = pos;

      if (!cavern_bloodDeadParticleSystem.isPlaying)
      {
        cavern_bloodDeadParticleSystem.Play();
      }
    }
    else if (UIManager.theme == GameTheme.Ice)
    {
      ice_bloodDeadParticleSystem.transform.position = pos;

      if (!ice_bloodDeadParticleSystem.isPlaying)
      {
        ice_bloodDeadParticleSystem.Play();
      }
    }

    // Velocity is lowered before the move, so the last step that stays positive is the last one
    // that moves; the first step that reaches zero or below ends the slide.
    pushEnemyVelocity -= pushEnemyAcceleration * Time.deltaTime;
    if (pushEnemyVelocity > 0)
    {
      rigidbody.MovePosition(rigidbody.position + pushMovimentDirection.normalized * pushEnemyVelocity * Time.deltaTime);
    }
    else
    {
      endPushEnemy();
    }
  }

  /// <summary>
  /// The push values are reset on every kill because doPushMovement used up the previous values.
  /// Zeroing the rigidbody velocity leaves MovePosition as the only source of motion.
  /// </summary>
  protected void pushEnemy(Vector3 pushDirection)
  {
    pushEnemyAcceleration = 15.0f;
    pushEnemyVelocity = 8.0f;

    currentAction = EnemyAction.DeadPush;
    pushMovimentDirection = pushDirection;
    rigidbody.velocity = Vector3.zero;
  }

  protected void endPushEnemy()
  {
    // The guard makes extra calls do nothing once the state has moved from DeadPush to Dead.
    if (currentAction == EnemyAction.DeadPush)
    {
      currentAction = EnemyAction.Dead;
      pushMovimentDirection = Vector3.forward;

      shadow.SetActive(false);

      gameObject.SetActive(false);

      deadSprite.gameObject.SetActive(false);

      spawnParticleSystem.enableEmission = false;
      hitSmokeParticleSystem.enableEmission = false;
      dustParticleSystem.enableEmission = false;
      snowTrailParticleSystem.enableEmission = false;

      spawnParticleSystem.Clear();
      forest_bloodDeadParticleSystem.Stop();
      ice_bloodDeadParticleSystem.Stop();
      cavern_bloodDeadParticleSystem.Stop();

      // Types without a branch here, such as the Groundhog types, keep the default scale of 1.
      Vector3 skullScale = new Vector3(1.0f, 1.0f, 1.0f);

      if (currentType == EnemyType.Minion)
      {
        skullScale = new Vector3(1.0f, 1.0f, 1.0f);
      }
      else if (currentType == EnemyType.MinionFast)
      {
        skullScale = new Vector3(0.8f, 0.8f, 0.8f);
      }
      else if (currentType == EnemyType.Shield)
      {
        skullScale = new Vector3(1.2f, 1.2f, 1.2f);
      }
      else if (currentType == EnemyType.Helmet)
      {
        skullScale = new Vector3(1.0f, 1.0f, 1.0f);
      }
      else if (currentType == EnemyType.Charge)
      {
        skullScale = new Vector3(1.2f, 1.2f, 1.2f);
      }

      SkullGenerator.Instance.createSkullPlayer(transform.position, PorcupineType.None, skullScale);
    }
  }

  /// <summary>
  /// Each rotation's forward vector is turned into a heading on the XZ plane with Atan2(x, z), and
  /// DeltaAngle gives the signed shortest difference in −180..180. Forward (1,0,0) is 90°, (0,0,−1)
  /// is 180°, and the result is 90.
  /// </summary>
  float angleDifference(Quaternion rotationA, Quaternion rotationB)
  {
    Vector3 a = rotationA * Vector3.forward;
    Vector3 b = rotationB * Vector3.forward;
    float angleA = Mathf.Atan2(a.x, a.z) * Mathf.Rad2Deg;
    float angleB = Mathf.Atan2(b.x, b.z) * Mathf.Rad2Deg;
    float angle = Mathf.DeltaAngle(angleA, angleB);
    return angle;
  }

  /// <summary>
  /// These are empty hooks; Fast overrides them to stop and restart its running sound.
  /// </summary>
  public virtual void pause()
  {

  }

  public virtual void resume()
  {

  }

  #endregion Methods
}
