// Stand-in for the project's customised NGUI UICamera: sends key and touch events to the selected object.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public static GameObject selectedObject;

	public static void Notify (string funcName, object obj) {
		if (selectedObject != null && selectedObject.activeInHierarchy) {
			selectedObject.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void NotifyTouch (bool pressed, bool released) {
		GameObject go = selectedObject;
		if (go == null || !go.activeInHierarchy) return;
		if (pressed) go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		if (released) {
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
