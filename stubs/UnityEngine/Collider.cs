// Stand-ins for UnityEngine's colliders (spheres and axis-aligned boxes; scale and rotation are not applied),
// Rigidbody, LayerMask, Ray, RaycastHit, Collision and ContactPoint.
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		[SerializeField] internal bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		internal Vector3 worldCenter { get { return transform.position; } }
		internal bool live { get { return m_Enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public enum ForceMode { Acceleration }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		internal bool hasTarget;
		internal Vector3 target;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// The mode argument is ignored: every force acts as Acceleration, adding force times
		/// Time.fixedDeltaTime to velocity with no mass, while Unity also has Force, Impulse and
		/// VelocityChange.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode) { velocity += force * Time.fixedDeltaTime; }
		public void MovePosition (Vector3 position) { hasTarget = true; target = position; }
	}

	public struct LayerMask {
		/// The one table of layer names (Unity's built-in ones plus the project's).
		internal static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"IgnoreEnemies", "Player", "Enemy", "Obstacle", "Weapon", "Item", "", ""
		};
		public int value;
		public static implicit operator int (LayerMask m) { return m.value; }
		public static implicit operator LayerMask (int v) { LayerMask m; m.value = v; return m; }
		public static int NameToLayer (string name) {
			for (int i = 0; i < names.Length; i++) if (names[i] == name && name != "") return i;
			return -1;
		}
		public static string LayerToName (int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
		public static int GetMask (params string[] layers) {
			int m = 0;
			foreach (string l in layers) { int i = NameToLayer(l); if (i >= 0) m |= 1 << i; }
			return m;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		internal Collider hitCollider;
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get { return hitCollider; } }
		public Rigidbody rigidbody { get { return hitCollider != null ? hitCollider.attachedRigidbody : null; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
	}

	public struct ContactPoint {
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}
}
