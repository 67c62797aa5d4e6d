// Stand-in for NGUI's UIRect: base of widgets and panels; alpha, the nearest UIRect above it, and the alpha seen on screen.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public abstract float alpha { get; set; }

	public UIRect parent {
		get {
			for (Transform t = transform.parent; t != null; t = t.parent) {
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}

	public float finalAlpha {
		get {
			UIRect p = parent;
			return p != null ? alpha * p.finalAlpha : alpha;
		}
	}
}
