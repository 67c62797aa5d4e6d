// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIWidget or UIPanel on its object.
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	float value {
		get { return GetComponent<UIRect>().alpha; }
		set { GetComponent<UIRect>().alpha = value; }
	}

	protected override void apply (float f) { value = lerp(from, to, f); }

	public static TweenAlpha Begin (GameObject go, float duration, float alpha) {
		TweenAlpha comp = begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.jumpIfInstant();
		return comp;
	}
}
