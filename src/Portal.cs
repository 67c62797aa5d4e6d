/*
 * Holds a reference to another Portal; its own hooks do nothing.
 */
using UnityEngine;

public class Portal : MonoBehaviour {

	public Portal conectedPortal;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
