// Stand-in for NGUI's UIButtonMessage: a click calls functionName (no argument) on target, or on its own object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick () {
		(target != null ? target : gameObject).SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
