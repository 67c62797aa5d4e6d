// Stand-in for UnityEngine.Transform: parent/children with world and local positions and rotations (scale is kept but not applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}
		public void SetParent (Transform p) { SetParent(p, true); }
		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool before = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			bool after = gameObject.activeInHierarchy;
			if (!before && after) Host.awaken(gameObject);
			else if (before && !after) Host.disableTree(gameObject);
		}
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public Transform GetChild (int i) { return children[i]; }
		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
		/// <summary>
		/// This checks direct children by exact name only, while Unity's Find also takes
		/// slash-separated paths such as "a/b".
		/// </summary>
		public Transform Find (string name) {
			foreach (Transform c in children) if (c.gameObject.name == name) return c;
			return null;
		}

		public Vector3 position {
			// The parent's localScale is ignored here, while in Unity a parent's scale also scales
			// child offsets.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}
		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { if (value.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse(rotation) * d; }
	}
}
