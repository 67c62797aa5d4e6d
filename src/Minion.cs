/*
 * The plain chasing enemy and the base of Fast, Helmet and Shield. Every frame it picks the
 * nearest player who is neither dead nor protected (after EnemyManager.endGame it keeps the
 * player it was given) and in FixedUpdate runs at it through its rigidbody, sliding along
 * obstacles it touches and accelerating with AddForce while on ice.
 */
using UnityEngine;

public class Minion : Enemy {

	protected float maxVelocity = 5.0f;
	protected float range = 0.5f;
	protected float acceleration = 30.0f;
	protected float distancePlayer = 1000.0f;

	private Player target = null;

	private bool isCollidingObstacle = false;
	private Vector3 obstacleNormal;

	protected override void Awake () {
		base.Awake();

		currentType = EnemyType.Minion;
	}

	protected override void Update () {
		base.Update();

		// If no player qualifies, target keeps its previous value, as Charge does.
		if(currentAction != EnemyAction.KeepFollowing) {
			distancePlayer = Mathf.Infinity;
			for(int i = 0; i < PlayerCollection.Instance.players.Count; i++) {
				Player player = PlayerCollection.Instance.players[i];
				if(!player.isDead && !player.isProtected) {
					float distance = Vector3.Distance(transform.position, player.transform.position);
					if(distance < distancePlayer) {
						distancePlayer = distance;
						target = player;
					}
				}
			}
		}
	}

	protected override void FixedUpdate () {
		base.FixedUpdate();

		if((currentAction == EnemyAction.Move || currentAction == EnemyAction.Pathfinding
			|| currentAction == EnemyAction.KeepFollowing) && target != null) {
			Vector3 direction = target.transform.position - transform.position;
			direction = (direction.magnitude > range) ? direction.normalized : Vector3.zero;

			// Moving into a touched obstacle at an angle slides along it, as the player does.
			if(isCollidingObstacle) {
				float dot = Vector3.Dot(obstacleNormal, direction);
				if(dot < 0.0f && dot > -0.9f) {
					direction = Vector3.Cross(Vector3.Cross(obstacleNormal, direction).normalized, obstacleNormal).normalized;
				}
			}

			if(direction != Vector3.zero) {
				transform.forward = direction;
			}

			if(isOnIce) {
				rigidbody.AddForce(direction * acceleration, ForceMode.Acceleration);
				if(rigidbody.velocity.magnitude > maxVelocity) {
					rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
				}
			}
			else {
				rigidbody.velocity = direction * maxVelocity;
			}
		}
	}

	protected override void OnCollisionEnter (Collision collision) {
		base.OnCollisionEnter(collision);

		if(isObstacle(collision) && collision.contacts.Length > 0) {
			obstacleNormal = collision.contacts[0].normal.normalized;
			isCollidingObstacle = true;
		}
	}

	void OnCollisionExit (Collision collision) {
		if(collision.collider != null && isObstacle(collision)) {
			isCollidingObstacle = false;
		}
	}

	bool isObstacle (Collision collision) {
		return collision.collider.CompareTag("Obstacle") || collision.collider.CompareTag("Wall")
			|| collision.collider.CompareTag("Wood") || collision.collider.CompareTag("Stone");
	}

	protected override void finishActivate () {
		base.finishActivate();

		isCollidingObstacle = false;

		currentAction = EnemyAction.Move;
	}

	/// <summary>
	/// Called by EnemyManager.endGame on every pooled enemy, active or not: the enemy chases the
	/// given player from now on. Spawning, dead or dying enemies keep their action.
	/// </summary>
	public void keepFollowing (Player player) {
		target = player;

		if(currentAction == EnemyAction.Move || currentAction == EnemyAction.Pathfinding) {
			currentAction = EnemyAction.KeepFollowing;
		}
	}
}
