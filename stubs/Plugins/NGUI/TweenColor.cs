// Stand-in for NGUI's TweenColor: tweens the colour of the UIWidget on its object.
using UnityEngine;

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void apply (float f) {
		GetComponent<UIWidget>().color = new Color(lerp(from.r, to.r, f), lerp(from.g, to.g, f), lerp(from.b, to.b, f), lerp(from.a, to.a, f));
	}

	public static TweenColor Begin (GameObject go, float duration, Color color) {
		TweenColor comp = begin<TweenColor>(go, duration);
		comp.from = go.GetComponent<UIWidget>().color;
		comp.to = color;
		comp.jumpIfInstant();
		return comp;
	}
}
