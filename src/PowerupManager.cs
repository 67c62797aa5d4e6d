/*
 * Keeps a fixed pool of weapon fragments that Start makes once and hides. explode fires eight
 * fragments at 45 degree steps in the XZ plane. shoot gives one direction to the first fragment
 * whose object is inactive. With the default 32 fragments, four explosions can be in flight at
 * once, and further shots are dropped once the pool is used up.
 */
using UnityEngine;

public class PowerupManager : MonoBehaviour {

	//------------------------------------//
	//            CONFIG FIELDS           //
	//------------------------------------//
	
	public int numberOfFrags = 32;
	public GameObject fragPrefab;
	
	//------------------------------------//
	//       PRIVATE AND PUBLIC FIELDS    //
	//------------------------------------//
	
	private WeaponFrag[] fragPool;

	//------------------------------------//
	//      SINGLETON SETUP               //
	//------------------------------------//

	private static PowerupManager _instance = null;
	public static PowerupManager Instance {
		get { return _instance; }
	
	}
	
	void Awake() {
		_instance = this;
	}
	
	void OnDestroy() {
		_instance = null;
	}

	//------------------------------------//	
	//          BUILT IN METHODS          //
	//------------------------------------//
	
	// Use this for initialization
	void Start () {
		// The pool size is read once here, so changing numberOfFrags later has no effect.
		fragPool = new WeaponFrag[numberOfFrags];
		for(int i = 0; i < numberOfFrags; i++) {
			fragPool[i] = ((GameObject)Instantiate(fragPrefab, new Vector3(0,0,0), Quaternion.identity)).GetComponent<WeaponFrag>();
			fragPool[i].transform.parent = transform;
			fragPool[i].hide();
			
		}
	}

	//------------------------------------//
	//        PUBLIC METHODS              //
	//------------------------------------//
	
	public void explode(Weapon weapon) {
		shoot(weapon,new Vector3(1,0,0));
		// The diagonals are written as (±0.5, 0, ±0.5), which have a length of about 0.71, while
		// the axis directions have a length of 1.
		shoot(weapon,new Vector3(0.5f,0,0.5f));
		shoot(weapon,new Vector3(0,0,1));
		shoot(weapon,new Vector3(-0.5f,0,0.5f));
		shoot(weapon,new Vector3(-1,0,0));
		shoot(weapon,new Vector3(-0.5f,0,-0.5f));
		shoot(weapon,new Vector3(0,0,-1));
		shoot(weapon,new Vector3(0.5f,0,-0.5f));
	}
	
	public void shoot(Weapon weapon, Vector3 direction) {
		for(int i = 0; i < fragPool.Length; i++) {
			// Scans for the first inactive fragment. If none is free, the loop ends and this
			// direction is not fired.
			if(!fragPool[i].gameObject.activeInHierarchy) {
				fragPool[i].shoot(weapon, direction);
				break;
			}
		}
	}
	
}
