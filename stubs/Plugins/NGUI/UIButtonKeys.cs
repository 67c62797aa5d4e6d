// Stand-in for NGUI's UIButtonKeys: the arrow keys move the selection to the neighbouring button.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour {
	public GameObject selectOnUp;
	public GameObject selectOnDown;
	public GameObject selectOnLeft;
	public GameObject selectOnRight;

	/// <summary>
	/// This stub ignores Tab, which NGUI's UIButtonKeys also uses to move the selection.
	/// </summary>
	void OnKey (KeyCode key) {
		GameObject next = null;
		if (key == KeyCode.UpArrow) next = selectOnUp;
		else if (key == KeyCode.DownArrow) next = selectOnDown;
		else if (key == KeyCode.LeftArrow) next = selectOnLeft;
		else if (key == KeyCode.RightArrow) next = selectOnRight;
		if (next == null) return;

		if (UICamera.selectedObject != null) UICamera.selectedObject.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
		UICamera.selectedObject = next;
		next.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
	}
}
