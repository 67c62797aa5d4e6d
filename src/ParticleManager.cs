/*
 * Spawns one-shot effect prefabs at given positions. Most effects pick the Forest, Ice or Cavern
 * variant from UIManager.theme, and the per-type effects index arrays by PorcupineType. Every
 * spawned object is parented under this manager, so clear can remove them all at once. In the
 * themed effects, an empty prefab slot, or a theme none of the switches list, means nothing is
 * spawned. Callers reach the manager through the static Instance that Awake sets.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {
	
	//------------------------------------//
	//            CONFIG FIELDS           //
    //------------------------------------//
    
    //particles
    public GameObject forest_bloodFast;
    public GameObject forest_bloodMinion;
    public GameObject forest_bloodShield;
    /// <summary>
    /// The closeCall arrays are indexed by (int)PorcupineType in playCloseCall, so each theme's
    /// array needs an entry for every type that is passed in.
    /// </summary>
    public GameObject[] forest_closeCall;
    public GameObject forest_bloodHit;
	public GameObject forest_bloodDeadHit;
	public GameObject forest_spawn;
	public GameObject forest_skullDust;
	public GameObject forest_stoneHit;
	public GameObject forest_wallHit;
	public GameObject forest_woodHit;

    public GameObject ice_bloodFast;
    public GameObject ice_bloodMinion;
    public GameObject ice_bloodShield;
    public GameObject[] ice_closeCall;
    public GameObject ice_bloodHit;
	public GameObject ice_bloodDeadHit;
	public GameObject ice_spawn;
	public GameObject ice_skullDust;
	public GameObject ice_wallHit;
	public GameObject ice_woodHit;
	public GameObject ice_statueHit;

    public GameObject cavern_bloodFast;
    public GameObject cavern_bloodMinion;
    public GameObject cavern_bloodShield;
    public GameObject[] cavern_closeCall;
    public GameObject cavern_bloodHit;
	public GameObject cavern_bloodDeadHit;
	public GameObject cavern_spawn;
	public GameObject cavern_skullDust;
	public GameObject cavern_wallHit;
	public GameObject cavern_woodHit;
	public GameObject cavern_rockHit;

	public GameObject helmet_hit;
	
	/// <summary>
	/// trails, scorePlayers and pickUpSpike are indexed by (int)PorcupineType no matter what the
	/// theme is.
	/// </summary>
	public GameObject[] trails;


	public GameObject[] scorePlayers;
	
	public GameObject[] pickUpSpike;

    
    //------------------------------------//
	//              SETUP                 //
	//------------------------------------//
	private static ParticleManager _instance = null;
	public static ParticleManager Instance {
		get { return _instance; }
	}
	
	/// <summary>
	/// The last Awake wins the static reference, and OnDestroy clears it.
	/// </summary>
	void Awake() {
		_instance = this;
	}
    
    //------------------------------------//	
	//          BUILT IN METHODS          //
	//------------------------------------//
	
	void Start() {
	}
	

	void Update() {
	}
	
	void OnDestroy () {
		_instance = null;
	}

	
	//------------------------------------//
	//             METHODS                //
	//------------------------------------//
	
	public void clear() {
		//This is here because of destroyed porcupines, make`s no sense, but they leave
		//a trail of blood :\
		foreach(Transform obj in transform) {
			//the objects inside don`t have particle system by themselves.
			Destroy(obj.gameObject);
		}
	}
	
	
	/// <summary>
	/// Instantiates with identity rotation and then sets transform.forward, so the effect points
	/// along the given direction.
	/// </summary>
	public void playBloodFast(Vector3 position, Vector3 forward) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_bloodFast;
				break;
			case GameTheme.Ice:
				prefab = ice_bloodFast;
				break;
			case GameTheme.Cavern:
				prefab = cavern_bloodFast;
				break;
		}
        // A null prefab here covers both an empty slot and a theme outside the three cases.
        if(prefab != null) {
	        GameObject obj = (GameObject)Instantiate(prefab, position, Quaternion.identity);
	        obj.transform.parent = transform;
	        obj.transform.forward = forward;
	    }
	}
	
	
	public void playBloodMinion(Vector3 position, Vector3 forward) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_bloodMinion;
				break;
			case GameTheme.Ice:
				prefab = ice_bloodMinion;
				break;
			case GameTheme.Cavern:
				prefab = cavern_bloodMinion;
				break;
		}
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.identity);
	        obj.transform.parent = transform;
	        obj.transform.forward = forward;
	    }
	}
	
	public void playBloodShield(Vector3 position) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_bloodShield;
				break;
			case GameTheme.Ice:
				prefab = ice_bloodShield;
				break;
			case GameTheme.Cavern:
				prefab = cavern_bloodShield;
				break;
		}
        if(prefab != null) {
	        // Uses a fixed rotation of 270 degrees about X instead of a caller direction. The -90
	        // degrees used in playBloodDead is the same orientation.
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.Euler(270,0,0));
	        obj.transform.parent = transform;
	    }
	}
	
	/// <summary>
	/// The type picks the entry within the current theme's array, and an index past that array's
	/// length throws.
	/// </summary>
	public void playCloseCall(PorcupineType type, Vector3 position, Vector3 forward) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_closeCall[(int)type];
				break;
			case GameTheme.Ice:
				prefab = ice_closeCall[(int)type];
				break;
			case GameTheme.Cavern:
				prefab = cavern_closeCall[(int)type];
				break;
		}
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.identity);
	        obj.transform.parent = transform;
	        obj.transform.forward = forward;
	    }
	}
	
	/// <summary>
	/// The theme plays no part here. The score prefab depends only on the type and is spawned with
	/// a 90 degree X rotation.
	/// </summary>
	public void playScore(PorcupineType type, Vector3 position) {
		GameObject prefab = null;
		prefab = scorePlayers[(int)type];
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.Euler(90,0,0));
	        obj.transform.parent = transform;
	    }
	}
	
	public void playBlood(Vector3 position, Vector3 forward) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_bloodHit;
				break;
			case GameTheme.Ice:
				prefab = ice_bloodHit;
				break;
			case GameTheme.Cavern:
				prefab = cavern_bloodHit;
				break;
		}
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.identity);
	        obj.transform.parent = transform;
	        obj.transform.forward = forward;
	     }
	}
	
	public void playBloodDead(Vector3 position) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_bloodDeadHit;
				break;
			case GameTheme.Ice:
				prefab = ice_bloodDeadHit;
				break;
			case GameTheme.Cavern:
				prefab = cavern_bloodDeadHit;
				break;
		}
        if(prefab != null) {
	        // The -90 degree X rotation equals the 270 used in playBloodShield.
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.Euler(-90,0,0));
	        obj.transform.parent = transform;
	     }
	}
	
	public void playSpawn(Vector3 position) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_spawn;
				break;
			case GameTheme.Ice:
				prefab = ice_spawn;
				break;
			case GameTheme.Cavern:
				prefab = cavern_spawn;
				break;
		}
        if(prefab != null) {
	        // playSpawn shares the 90 degree X rotation that playScore uses.
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.Euler(90,0,0));
	        obj.transform.parent = transform;
	     }
	}
	
	/// <summary>
	/// Returns the TrailController on the new object so the caller can control the trail. The
	/// result is null when the slot is empty or the prefab has no such component.
	/// </summary>
	public TrailController startTrail(PorcupineType type, Vector3 position, Quaternion rotation) {
		GameObject prefab = trails[(int)type];
		TrailController control = null;
		
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, rotation);
	        obj.transform.parent = transform;
	        control = obj.GetComponent<TrailController>();
	     }
	     
	     return control;
	}
	
	public void playSkullDust(Vector3 position) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_skullDust;
				break;
			case GameTheme.Ice:
				prefab = ice_skullDust;
				break;
			case GameTheme.Cavern:
				prefab = cavern_skullDust;
				break;
		}
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.identity);
	        obj.transform.parent = transform;
	     }
	}
	
	public void playStoneHit(Vector3 position,  Vector3 forward) {
        // Always uses the forest stone prefab, whatever the theme.
        GameObject obj  = (GameObject)Instantiate(forest_stoneHit, position, Quaternion.identity);
        obj.transform.parent = transform;
        obj.transform.forward = forward;
	}
	
	public void playWallHit(Vector3 position,  Vector3 forward) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_wallHit;
				break;
			case GameTheme.Ice:
				prefab = ice_wallHit;
				break;
			case GameTheme.Cavern:
				prefab = cavern_wallHit;
				break;
		}
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.identity);
	        obj.transform.parent = transform;
	        obj.transform.forward = forward;
		}
	}
	
	/// <summary>
	/// Takes a full rotation from the caller instead of a forward vector.
	/// </summary>
	public void playWoodHit(Vector3 position, Quaternion rotation) {
		GameObject prefab = null;
		switch (UIManager.theme) {
			case GameTheme.Forest:
				prefab = forest_woodHit;
				break;
			case GameTheme.Ice:
				prefab = ice_woodHit;
				break;
			case GameTheme.Cavern:
				prefab = cavern_woodHit;
				break;
		}
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, rotation);
	        obj.transform.parent = transform;
		}
	}
	
	/// <summary>
	/// Rock falls, ice statues and helmet hits each have a single prefab, so these three ignore the
	/// theme and are skipped only when their slot is empty.
	/// </summary>
	public void playRockFallHit(Vector3 position, Quaternion rotation) {
        if(cavern_rockHit != null) {
	        GameObject obj  = (GameObject)Instantiate(cavern_rockHit, position, rotation);
	        obj.transform.parent = transform;
		}
	}
	
	public void playIceStatueHit(Vector3 position, Quaternion rotation) {
        if(ice_statueHit != null) {
	        GameObject obj  = (GameObject)Instantiate(ice_statueHit, position, rotation);
	        obj.transform.parent = transform;
		}
	}
	
	public void playHelmetHit(Vector3 position, Quaternion rotation) {
        if(helmet_hit != null) {
	        GameObject obj  = (GameObject)Instantiate(helmet_hit, position, rotation);
	        obj.transform.parent = transform;
		}
	}
	
	/// <summary>
	/// Picks the prefab by type only and spawns it turned 90 degrees about Y.
	/// </summary>
	public void playPickUpSpike(PorcupineType type, Vector3 position) {
		GameObject prefab = null;
		prefab = pickUpSpike[(int)type];
        if(prefab != null) {
	        GameObject obj  = (GameObject)Instantiate(prefab, position, Quaternion.Euler(0,90,0));
	        obj.transform.parent = transform;
	    }
	}
}
