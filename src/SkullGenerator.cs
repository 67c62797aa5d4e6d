/*
 * Spawns a skull object for a player at a given spot and puts up dust above it. The shorter
 * overloads default to unit scale and isFree false.
 */
using UnityEngine;

public class SkullGenerator : MonoBehaviour {

	public GameObject skullPrefab;

	// Use this for initialization
	void Awake () {
		_instance = this;
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnDestroy(){
		_instance = null;
	}

	public static SkullGenerator Instance{
		get{return _instance;}
	}
	
	private static SkullGenerator _instance = null;

	public void createSkullPlayer(Vector3 position, PorcupineType type){
		createSkullPlayer (position, type, new Vector3(1f, 1f, 1f));
	}

	public void createSkullPlayer(Vector3 position, PorcupineType type, Vector3 scale){
		createSkullPlayer (position, type, scale, false);
	}

	public void createSkullPlayer(Vector3 position, PorcupineType type, Vector3 scale, bool isFree){
		// Each call instantiates a new copy, laid flat by the 90° X rotation and parented under
		// this generator. The dust appears at height 5, half a unit toward -z.
		GameObject prefabCopy = (GameObject)Instantiate(skullPrefab, position, Quaternion.Euler(90f, 0f, 0f));
		Skull skull = prefabCopy.GetComponent<Skull>();
		skull.transform.parent = transform;
		skull.transform.localScale = scale;
		skull.tag = "Skull";
		skull.activateSkull (position, type, isFree);
		ParticleManager.Instance.playSkullDust (new Vector3(position.x, 5f, position.z - 0.5f));
	}
}
