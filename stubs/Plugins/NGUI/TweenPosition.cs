// Stand-in for NGUI's TweenPosition: tweens transform.localPosition.
using UnityEngine;

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void apply (float f) { transform.localPosition = lerp(from, to, f); }

	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos) {
		TweenPosition comp = begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.jumpIfInstant();
		return comp;
	}
}
