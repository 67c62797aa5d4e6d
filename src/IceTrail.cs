/*
 * Empty MonoBehaviour whose Start and Update hooks contain no code.
 */
using UnityEngine;

public class IceTrail : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
