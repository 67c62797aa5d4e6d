// Stand-in for NGUI's TweenScale: tweens transform.localScale.
using UnityEngine;

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void apply (float f) { transform.localScale = lerp(from, to, f); }

	public static TweenScale Begin (GameObject go, float duration, Vector3 scale) {
		TweenScale comp = begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.jumpIfInstant();
		return comp;
	}
}
