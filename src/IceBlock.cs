/*
 * Keeps a sliding block on a flat plane. Each physics step it bounces off solid tagged colliders
 * just ahead, and each frame it pins the height to 0.5. resetIceBlock returns it to startPosition.
 */
using UnityEngine;

public class IceBlock : MonoBehaviour {

	public TrailRenderer iceTrail;

	[HideInInspector]
	public Vector3 startPosition = Vector3.zero;

	void Start () {
	
	}

	void FixedUpdate() {
		RaycastHit hit;
		// Probes 1.2 units along the current direction of travel, so a bounce happens just before
		// contact.
		if (Physics.Raycast(transform.position, rigidbody.velocity.normalized, out hit, 1.2f)) {
			if (!hit.collider.isTrigger && (hit.collider.CompareTag("Obstacle") || hit.collider.CompareTag("Wall") || hit.collider.CompareTag("Wood") || hit.collider.CompareTag("Stone") || hit.collider.CompareTag("Portal") || hit.collider.CompareTag("IceLakeWall"))) {
				rigidbody.velocity = Vector3.Reflect(rigidbody.velocity, hit.normal);
			}
		}
	}

	void LateUpdate () {
		Vector3 position = rigidbody.position;
		position.y = 0.5f;
		rigidbody.position = position;
	}

	public void resetIceBlock() {
		// The trail time is set to -1 here, and resetTrails restores it to 1.2 about 0.01 s later,
		// around the jump back to startPosition.
		iceTrail.time = -1;
		Invoke("resetTrails", 0.01f);
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.drag = 0.2f;
		transform.position = startPosition;
	}

	void resetTrails() {
		iceTrail.time = 1.2f;
	}
}
