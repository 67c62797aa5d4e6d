/*
 * Drives an enemy that picks, every frame, the nearest player who is neither dead nor protected,
 * then in FixedUpdate steers toward it by scoring eight compass directions and ruling out any that
 * are blocked within 1.5 units. When a sphere cast toward the target hits nothing on the avoidance
 * layers, the enemy halts, waits chargeDelay seconds, then runs straight at chargeVelocity. A
 * charge ends in a stun of stunDelay seconds when it strikes a tagged obstacle ahead or barely
 * moves for 0.3 seconds. Update owns the timers and the target choice, FixedUpdate owns velocity,
 * and finishActivate resets everything for reuse.
 */
using UnityEngine;

public class Charge : Enemy {

	public LayerMask avoidanceLayerMask;

	private Player target = null;

	private bool isCollidingObstacle = false;
	private Vector3 obstacleNormal;

	private Vector3 _lastPosition = Vector3.zero;

	private float stuckTestTimer = 0.0f;

	private float maxVelocity = 5.0f;
	private float chargeVelocity = 35.0f;

	private Vector3 movementDirection;

	/// <summary>
	/// One score per getDirection index, going around the compass in 45-degree steps starting at
	/// -Z; scores run from -1 to 1, and -1 marks a blocked direction.
	/// </summary>
	private float[] contextMap = new float[8];

	[HideInInspector]
	public bool isCharging = false;
	private float chargeDelay = 1.5f;
	private float chargeTimer = 0.0f;
	private float stunDelay = 3.0f;
	private float stunTimer = 0.0f;
	
	protected override void Awake () {
		base.Awake();

		currentType = EnemyType.Charge;
	}

	protected override void Start () {
		base.Start();
	}

	protected override void Update () {
		base.Update();

		// This is the wind-up: on reaching zero the action returns to Move, so with isCharging
		// still true FixedUpdate takes the charging branch.
		if(isCharging && chargeTimer > 0.0f) {
			chargeTimer -= Time.deltaTime;

			if(chargeTimer <= 0.0f) {
				currentAction = EnemyAction.Move;

				enemyAnimator.SetTrigger("Run");
				mirrorAnimator.SetTrigger("Run");
			}
		}

		// isCharging is already false by the time a stun starts, so returning to Move resumes
		// hunting.
		if(stunTimer > 0.0f) {
			stunTimer -= Time.deltaTime;

			if(stunTimer <= 0.0f) {
				currentAction = EnemyAction.Move;

				enemyAnimator.SetTrigger("Reset");
				mirrorAnimator.SetTrigger("Reset");
			}
		}

		// If no player qualifies, target keeps its previous value; only an empty list clears it.
		if(PlayerCollection.Instance.players.Count > 0) {
			int closestIndex = -1;
			float closestDistance = Mathf.Infinity;
			for(int i = 0; i < PlayerCollection.Instance.players.Count; i++) {
				if(!PlayerCollection.Instance.players[i].isDead
					&& !PlayerCollection.Instance.players[i].isProtected) {

					float distance = Vector3.Distance(transform.position, PlayerCollection.Instance.players[i].transform.position);
					
					if(distance < closestDistance) {
						closestDistance = distance;
						closestIndex = i;
					}
				}
			}

			if(closestIndex >= 0) {
				Player closestPlayer = PlayerCollection.Instance.players[closestIndex];

				target = closestPlayer;
			}
		}
		else {
			target = null;
		}
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();

		if((currentAction == EnemyAction.Move || currentAction == EnemyAction.Pathfinding
			|| currentAction == EnemyAction.KeepFollowing) && target != null) {
			if(isCharging == false) {
				// The pull is clamped to length 2 and added to the old heading so turns are
				// gradual, e.g. heading (1,0,0) with the target 10 units along +Z gives (1,0,2),
				// normalised to about (0.45,0,0.89).
				Vector3 desired = Vector3.ClampMagnitude(target.transform.position - transform.position, 2.0f);
				movementDirection = (movementDirection + desired).normalized;

				clearContext();
				collision(movementDirection);
				// Snaps the heading to whichever of the eight directions scored highest.
				movementDirection = chooseDirection();

				transform.forward = movementDirection;

				RaycastHit hitInfo;

				if(isCollidingObstacle) {
					float dot = Vector3.Dot(obstacleNormal, transform.forward);
					
					// When moving into the obstacle at an angle, the double cross product projects
					// forward onto the obstacle's plane so the enemy slides along it; a near
					// head-on heading (dot at or below -0.9) is left unchanged.
					if(dot < 0.0f && dot > -0.9f) {
						Vector3 temp = Vector3.Cross(obstacleNormal, transform.forward);
						transform.forward = Vector3.Cross(temp.normalized, obstacleNormal).normalized;
					}
				}

				rigidbody.velocity = transform.forward * maxVelocity;

				// Clamping
				if(rigidbody.velocity.magnitude > maxVelocity) {
					rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
				}

				Vector3 tempDirection = (target.transform.position - transform.position).normalized;
				// Depth Enhancement for Precise Raycast
				float depth = Vector3.Distance(transform.position, target.transform.position);
				float adjustmentStart = 0.5f;
				// The cast stops 0.5 units short of the target's position.
				depth -= adjustmentStart;
				// A clear 1.0-radius sweep starts the wind-up; DoNothing makes the else branch
				// below hold velocity at zero until chargeTimer expires.
				if(!Physics.SphereCast(transform.position, 1.0f, tempDirection, out hitInfo, depth, (int)avoidanceLayerMask)) {
					movementDirection = tempDirection;
					transform.forward = tempDirection;

					currentAction = EnemyAction.DoNothing;
					isCharging = true;
					chargeTimer = chargeDelay;

					enemyAnimator.SetTrigger("Charge");
					mirrorAnimator.SetTrigger("Charge");
				}
			}
			else {
				transform.forward = movementDirection;
				rigidbody.velocity = transform.forward * chargeVelocity;

				// Clamping
				if(rigidbody.velocity.magnitude > chargeVelocity) {
					rigidbody.velocity = rigidbody.velocity.normalized * chargeVelocity;
				}

				// Progress is measured from the last point where the enemy had moved more than 1.3
				// units; 0.3 seconds without that much movement counts as stuck.
				if(Vector3.Distance(_lastPosition, transform.position) > 1.3f) {
					stuckTestTimer = 0.0f;
					_lastPosition = transform.position;
				}
				else {
					stuckTestTimer += Time.deltaTime;

					if(stuckTestTimer >= 0.3f) {
						stuckTestTimer = 0.0f;

						currentAction = EnemyAction.DoNothing;
						isCharging = false;
						stunTimer = stunDelay;

						enemyAnimator.SetTrigger("Hit");
						mirrorAnimator.SetTrigger("Hit");
					}
				}
			}
		}
		else {
			// DoNothing covers both the wind-up and the stun, keeping the enemy still.
			if(currentAction == EnemyAction.DoNothing) {
				rigidbody.velocity = Vector3.zero;
			}
		}
	}

	protected override void LateUpdate() {
		base.LateUpdate();
	}

	protected override void OnCollisionEnter(Collision collision) {
		base.OnCollisionEnter(collision);
		
		// The first contact's normal is kept for the sliding step in FixedUpdate;
		// isCollidingObstacle is reset only in finishActivate.
		if(collision.collider.CompareTag("Obstacle") || collision.collider.CompareTag("Wall") || collision.collider.CompareTag("Wood") || collision.collider.CompareTag("Stone")) {
			
			if(collision.contacts.Length > 0) {
				ContactPoint contact = collision.contacts[0];
				
				obstacleNormal = contact.normal.normalized;
				isCollidingObstacle = true;

				if(isCharging && currentAction != EnemyAction.DoNothing) {
					Vector3 tempDirection = (contact.point - transform.position).normalized;
					float dot = Vector3.Dot(transform.forward, tempDirection);

					// A dot above 0.5 means the contact lies within about 60 degrees of forward,
					// so glancing side hits do not end the charge.
					if(dot > 0.5f) {
						currentAction = EnemyAction.DoNothing;
						isCharging = false;
						stunTimer = stunDelay;
						
						enemyAnimator.SetTrigger("Hit");
						mirrorAnimator.SetTrigger("Hit");
					}
				}
			}
		}
	}

	public override void kill(Vector3 weaponDirection) {
		base.kill(weaponDirection);

		stunTimer = 0.0f;
	}

	protected override void finishActivate() {
		base.finishActivate();

		isCollidingObstacle = false;

		movementDirection = transform.forward;
		// Each activation draws a walking speed between 3 and 3.5, replacing the initial 5.
		maxVelocity = UnityEngine.Random.Range(3.0f, 3.5f);
		chargeTimer = 0.0f;
		stunTimer = 0.0f;
		stuckTestTimer = 0.0f;
		isCharging = false;

		currentAction = EnemyAction.Move;
	}

	// Function Helper
	private void clearContext() {
		for(int i = 0; i < contextMap.Length; i++) {
			contextMap[i] = 0.0f;
		}
	}
	private void collision(Vector3 movementDirection) {
		Vector3 direction = Vector3.zero;
		RaycastHit hitInfo;
		
		for(int i = 0; i < contextMap.Length; i++) {
			direction = getDirection(i);
			// Heading +Z scores slot 4 at 1, slots 3 and 5 at about 0.71, and slot 0 at -1.
			contextMap[i] = Vector3.Dot(movementDirection, direction);
			
			if(Physics.SphereCast(transform.position, 0.5f, direction, out hitInfo, 1.5f, (int)avoidanceLayerMask)
				|| Physics.Raycast(transform.position, direction, out hitInfo, 1.5f, (int)avoidanceLayerMask)) {
				contextMap[i] = -1.0f;
			}
		}
	}
	private Vector3 chooseDirection() {
		// With a start of -1 and a strict comparison, blocked slots and the exact opposite
		// direction never win; if every slot is -1, maxIndex stays -1 and a zero vector is
		// returned.
		float maxValue = -1.0f;
		int maxIndex = -1;

		for(int i = 0; i < contextMap.Length; i++) {
			if(maxValue < contextMap[i]) {
				maxValue = contextMap[i];
				maxIndex = i;
			}
		}

		return maxIndex >= 0 ? getDirection(maxIndex) : Vector3.zero;
	}
	private Vector3 getDirection(int i) {
		Vector3 direction = Vector3.zero;
		
		switch(i) {
		case 0: direction.Set(0.0f, 0.0f, -1.0f); break;
		case 1: direction.Set(-1.0f, 0.0f, -1.0f); break;
		case 2: direction.Set(-1.0f, 0.0f, 0.0f); break;
		case 3: direction.Set(-1.0f, 0.0f, 1.0f); break;
		case 4: direction.Set(0.0f, 0.0f, 1.0f); break;
		case 5: direction.Set(1.0f, 0.0f, 1.0f); break;
		case 6: direction.Set(1.0f, 0.0f, 0.0f); break;
		case 7: direction.Set(1.0f, 0.0f, -1.0f); break;
		}
		
		// Diagonals are normalised to unit length so every slot's dot product is on the same
		// scale.
		return direction.normalized;
	}
}
