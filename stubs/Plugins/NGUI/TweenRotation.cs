// Stand-in for NGUI's TweenRotation: tweens transform.localRotation through Euler angles from `from` to `to`.
using UnityEngine;

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void apply (float f) { transform.localRotation = Quaternion.Euler(lerp(from, to, f)); }

	public static TweenRotation Begin (GameObject go, float duration, Quaternion rot) {
		TweenRotation comp = begin<TweenRotation>(go, duration);
		comp.from = go.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		comp.jumpIfInstant();
		return comp;
	}
}
