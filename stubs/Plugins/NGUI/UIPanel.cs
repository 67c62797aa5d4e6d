// Stand-in for NGUI's UIPanel: a group of widgets with its own alpha, which its widgets' finalAlpha includes.
using UnityEngine;

public class UIPanel : UIRect {
	[SerializeField] float mAlpha = 1f;

	public override float alpha {
		get { return mAlpha; }
		set { mAlpha = value; }
	}
}
