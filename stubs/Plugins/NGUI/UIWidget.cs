// Stand-in for NGUI's UIWidget: a coloured element whose alpha is its colour's alpha.
using UnityEngine;

public class UIWidget : UIRect {
	public Color color = Color.white;

	public override float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}
