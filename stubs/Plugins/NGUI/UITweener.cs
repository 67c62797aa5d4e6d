// Stand-in for NGUI's UITweener: moves a value from `from` to `to` over `duration` seconds after `delay`,
// shaped by animationCurve, on unscaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once }

	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve();
	public float delay = 0f;
	public float duration = 1f;

	bool mStarted;
	float startTime;
	float factor;

	protected abstract void apply (float f);

	void Update () {
		if (!mStarted) {
			mStarted = true;
			startTime = RealTime.time + delay;
		}
		if (RealTime.time < startTime) return;

		factor += (duration > 0f ? 1f / duration : 1000f) * RealTime.deltaTime;
		if (factor >= 1f) {
			sample(1f);
			enabled = false;
			return;
		}
		sample(factor);
	}

	void sample (float f) {
		apply(animationCurve != null ? animationCurve.Evaluate(f) : f);
	}

	// Reuses the tween on go or adds one, and restarts it; the caller then sets from and to and calls jumpIfInstant.
	protected static T begin<T> (GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.factor = 0f;
		comp.animationCurve = new AnimationCurve();
		comp.enabled = true;
		return comp;
	}

	protected void jumpIfInstant () {
		if (duration <= 0f) {
			sample(1f);
			enabled = false;
		}
	}

	protected static float lerp (float a, float b, float f) {
		return a * (1f - f) + b * f;
	}

	protected static Vector3 lerp (Vector3 a, Vector3 b, float f) {
		return new Vector3(lerp(a.x, b.x, f), lerp(a.y, b.y, f), lerp(a.z, b.z, f));
	}
}
