// Stand-in for NGUI's TweenOrthoSize: tweens the orthographicSize of the Camera on its object.
using UnityEngine;

public class TweenOrthoSize : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void apply (float f) { GetComponent<Camera>().orthographicSize = lerp(from, to, f); }

	public static TweenOrthoSize Begin (GameObject go, float duration, float to) {
		TweenOrthoSize comp = begin<TweenOrthoSize>(go, duration);
		comp.from = go.GetComponent<Camera>().orthographicSize;
		comp.to = to;
		comp.jumpIfInstant();
		return comp;
	}
}
