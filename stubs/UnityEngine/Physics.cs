// Stand-in for UnityEngine.Physics: plain kinematic physics. Rigidbodies integrate velocity and drag in fixed
// steps and are pushed out of solid colliders; contacts and overlaps give OnCollision*/OnTrigger* messages;
// ray, sphere-cast and overlap queries honour layer masks and hit triggers too, nearest first.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		const float skin = 0.02f;

		static Dictionary<long, Collision> contacts = new Dictionary<long, Collision>();
		static Dictionary<long, Collider[]> contactPairs = new Dictionary<long, Collider[]>();
		static Dictionary<long, Collider[]> triggers = new Dictionary<long, Collider[]>();
		static Dictionary<Collider, int> ids = new Dictionary<Collider, int>();

		static int lastId;

		internal static void reset () { contacts.Clear(); contactPairs.Clear(); triggers.Clear(); ids.Clear(); }
		internal static void forget (GameObject go) {
			foreach (Component c in go.components) if (c is Collider) ids.Remove((Collider)c);
		}

		static int id (Collider c) {
			int i;
			if (!ids.TryGetValue(c, out i)) { i = ++lastId; ids[c] = i; }
			return i;
		}
		static long key (Collider a, Collider b) {
			long x = id(a), y = id(b);
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		static List<Collider> liveColliders () {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is Collider && ((Collider)c).m_Enabled && !c.destroyed) list.Add((Collider)c);
			}
			return list;
		}

		/// Penetration depth of a into b (negative: separated by that much) and the normal pointing from b to a.
		static float penetration (Collider a, Collider b, out Vector3 normal) {
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null) {
				Vector3 d = a.worldCenter - b.worldCenter;
				float m = d.magnitude;
				normal = m > 1e-6f ? d / m : Vector3.right;
				return sa.radius + sb.radius - m;
			}
			if (sa != null) return sphereBox(a.worldCenter, sa.radius, (BoxCollider)b, out normal);
			if (sb != null) { float p = sphereBox(b.worldCenter, sb.radius, (BoxCollider)a, out normal); normal = -normal; return p; }
			// Boxes are treated as aligned to the world axes, using size as given, and sphere
			// radius is used as given. In Unity, colliders turn and scale with their transform.
			BoxCollider ba = (BoxCollider)a, bb = (BoxCollider)b;
			Vector3 ca = a.worldCenter, cb = b.worldCenter;
			float ox = (ba.size.x + bb.size.x) / 2 - Math.Abs(ca.x - cb.x);
			float oy = (ba.size.y + bb.size.y) / 2 - Math.Abs(ca.y - cb.y);
			float oz = (ba.size.z + bb.size.z) / 2 - Math.Abs(ca.z - cb.z);
			if (oy < ox && oy < oz && oy < 0) { normal = new Vector3(0, Math.Sign(ca.y - cb.y) >= 0 ? 1 : -1, 0); return oy; }
			if (ox < oz) { normal = new Vector3(ca.x >= cb.x ? 1 : -1, 0, 0); return Math.Min(ox, oy); }
			normal = new Vector3(0, 0, ca.z >= cb.z ? 1 : -1);
			return Math.Min(oz, oy);
		}

		static float sphereBox (Vector3 c, float r, BoxCollider box, out Vector3 normal) {
			Vector3 bc = box.worldCenter, h = box.size / 2;
			Vector3 q = new Vector3(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y), Mathf.Clamp(c.z, bc.z - h.z, bc.z + h.z));
			Vector3 d = c - q;
			float m = d.magnitude;
			if (m > 1e-6f) { normal = d / m; return r - m; }
			// centre inside the box: leave through the nearest side face
			float dx = h.x - Math.Abs(c.x - bc.x), dz = h.z - Math.Abs(c.z - bc.z);
			if (dx < dz) { normal = new Vector3(c.x >= bc.x ? 1 : -1, 0, 0); return r + dx; }
			normal = new Vector3(0, 0, c.z >= bc.z ? 1 : -1);
			return r + dz;
		}

		internal static void step (float dt) {
			List<Collider> all = liveColliders();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.objects)
				if (!go.destroyed && go.activeInHierarchy) foreach (Component c in go.components) if (c is Rigidbody && !c.destroyed) bodies.Add((Rigidbody)c);
			foreach (Rigidbody body in bodies) move(body, all, dt);
			exchange(all);
		}

		static void move (Rigidbody body, List<Collider> all, float dt) {
			Vector3 displacement;
			if (body.hasTarget) {
				displacement = body.target - body.position;
				body.hasTarget = false;
			} else {
				// No gravity is ever added to velocity, unlike Unity's Rigidbody, which falls
				// under gravity by default.
				if (float.IsPositiveInfinity(body.drag)) body.velocity = Vector3.zero;
				else if (body.drag > 0) body.velocity *= Math.Max(0f, 1f - body.drag * dt);
				displacement = body.velocity * dt;
			}
			List<Collider> own = new List<Collider>(), others = new List<Collider>();
			foreach (Collider c in all)
				if (c.attachedRigidbody == body) { if (!c.isTrigger) own.Add(c); }
				else if (!c.isTrigger) others.Add(c);
			int steps = Math.Max(1, (int)Math.Ceiling(displacement.magnitude / 0.2f));
			for (int i = 0; i < steps; i++) {
				body.transform.position += displacement / steps;
				foreach (Collider mine in own)
					foreach (Collider other in others) {
						Vector3 n;
						float p = penetration(mine, other, out n);
						if (p <= 0) continue;
						// Push-out keeps only the horizontal part of the normal, and a purely
						// vertical overlap is skipped, so a body is never lifted out of or pressed
						// down from what it sinks into. Unity resolves contacts along all three
						// axes.
						n.y = 0;
						if (n.sqrMagnitude < 1e-8f) continue;
						n.Normalize();
						body.transform.position += n * p;
						float into = Vector3.Dot(body.velocity, n);
						if (into < 0) body.velocity -= n * into;
					}
			}
		}

		static void exchange (List<Collider> all) {
			Dictionary<long, Collision> nowContacts = new Dictionary<long, Collision>();
			Dictionary<long, Collider[]> nowPairs = new Dictionary<long, Collider[]>();
			Dictionary<long, Collider[]> nowTriggers = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Count; i++) {
				Collider a = all[i];
				Rigidbody ra = a.attachedRigidbody;
				for (int j = i + 1; j < all.Count; j++) {
					Collider b = all[j];
					Rigidbody rb = b.attachedRigidbody;
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					Vector3 n;
					float p = penetration(a, b, out n);
					if (a.isTrigger || b.isTrigger) {
						if (p > 0) nowTriggers[key(a, b)] = new Collider[] { a, b };
					} else if (p > -skin) {
						long k = key(a, b);
						nowPairs[k] = new Collider[] { a, b };
						nowContacts[k] = new Collision { collider = b, contacts = new ContactPoint[] { new ContactPoint { normal = n, point = b is SphereCollider ? b.worldCenter + n * extent(b, n) : a.worldCenter - n * extent(a, n), thisCollider = a, otherCollider = b } } };
					}
				}
			}
			foreach (KeyValuePair<long, Collider[]> t in nowTriggers)
				deliver(triggers.ContainsKey(t.Key) ? "OnTriggerStay" : "OnTriggerEnter", t.Value[0], t.Value[1], null);
			foreach (KeyValuePair<long, Collider[]> t in triggers)
				if (!nowTriggers.ContainsKey(t.Key) && t.Value[0].live && t.Value[1].live) deliver("OnTriggerExit", t.Value[0], t.Value[1], null);
			foreach (KeyValuePair<long, Collider[]> c in nowPairs)
				deliver(contactPairs.ContainsKey(c.Key) ? "OnCollisionStay" : "OnCollisionEnter", c.Value[0], c.Value[1], nowContacts[c.Key]);
			foreach (KeyValuePair<long, Collider[]> c in contactPairs)
				if (!nowPairs.ContainsKey(c.Key) && c.Value[0].live && c.Value[1].live) deliver("OnCollisionExit", c.Value[0], c.Value[1], contacts[c.Key]);
			triggers = nowTriggers;
			contactPairs = nowPairs;
			contacts = nowContacts;
		}

		/// Sends the message to both sides: each side's collider object and its rigidbody's object.
		static void deliver (string message, Collider a, Collider b, Collision ab) {
			object forA = b, forB = a;
			if (ab != null) {
				ContactPoint cp = ab.contacts[0];
				forA = ab;
				forB = new Collision { collider = a, contacts = new ContactPoint[] { new ContactPoint { normal = -cp.normal, point = cp.point, thisCollider = b, otherCollider = a } } };
			}
			send(a, message, forA);
			send(b, message, forB);
		}
		static void send (Collider c, string message, object arg) {
			if (!c.live) return;
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject && r.gameObject.activeInHierarchy) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// Distance along the ray to a sphere-swept hit on c (no hit if the ray starts inside it).
		static bool cast (Collider c, Vector3 o, Vector3 d, float radius, float max, out RaycastHit hit) {
			hit = new RaycastHit();
			float t;
			Vector3 n;
			SphereCollider s = c as SphereCollider;
			if (s != null) {
				Vector3 m = o - c.worldCenter;
				float r = s.radius + radius;
				float bq = Vector3.Dot(m, d), cq = m.sqrMagnitude - r * r;
				if (cq <= 0) return false;
				float disc = bq * bq - cq;
				if (bq > 0 || disc < 0) return false;
				t = -bq - (float)Math.Sqrt(disc);
				n = (o + d * t - c.worldCenter).normalized;
			} else {
				BoxCollider box = (BoxCollider)c;
				Vector3 bc = c.worldCenter, h = box.size / 2 + new Vector3(radius, radius, radius);
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				n = Vector3.zero;
				float[] oo = { o.x - bc.x, o.y - bc.y, o.z - bc.z }, dd = { d.x, d.y, d.z }, hh = { h.x, h.y, h.z };
				bool inside = true;
				for (int i = 0; i < 3; i++) {
					if (Math.Abs(oo[i]) >= hh[i]) inside = false;
					if (Math.Abs(dd[i]) < 1e-9f) { if (Math.Abs(oo[i]) > hh[i]) return false; continue; }
					float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
					float sign = -1;
					if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1; }
					if (t1 > tmin) { tmin = t1; n = Vector3.zero; if (i == 0) n.x = sign; else if (i == 1) n.y = sign; else n.z = sign; }
					tmax = Math.Min(tmax, t2);
				}
				if (inside || tmin > tmax || tmin < 0) return false;
				t = tmin;
			}
			if (t > max) return false;
			hit.hitCollider = c;
			hit.distance = t;
			hit.normal = n;
			hit.point = o + d * t - n * radius;
			return true;
		}

		static List<RaycastHit> castAll (Vector3 origin, float radius, Vector3 direction, float distance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return hits;
			foreach (Collider c in liveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (cast(c, origin, d, radius, distance, out h)) hits.Add(h);
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}
		static bool first (List<RaycastHit> hits, out RaycastHit hit) {
			hit = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return first(castAll(origin, 0, direction, distance, layerMask), out hitInfo);
		}
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return castAll(origin, 0, direction, distance, layerMask).ToArray();
		}
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return first(castAll(origin, radius, direction, distance, layerMask), out hitInfo);
		}
		public static RaycastHit[] SphereCastAll (Vector3 origin, float radius, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return castAll(origin, radius, direction, distance, layerMask).ToArray();
		}
		public static bool CheckSphere (Vector3 position, float radius, int layerMask = DefaultRaycastLayers) {
			foreach (Collider c in liveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 n;
				SphereCollider s = c as SphereCollider;
				float p = s != null ? radius + s.radius - Vector3.Distance(position, c.worldCenter) : sphereBox(position, radius, (BoxCollider)c, out n);
				if (p > 0) return true;
			}
			return false;
		}
		static float extent (Collider c, Vector3 n) {
			SphereCollider s = c as SphereCollider;
			if (s != null) return s.radius;
			Vector3 h = ((BoxCollider)c).size / 2;
			return Math.Abs(n.x) * h.x + Math.Abs(n.y) * h.y + Math.Abs(n.z) * h.z;
		}
	}
}
