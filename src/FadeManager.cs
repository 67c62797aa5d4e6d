/*
 * Drives a full-screen black fade by writing an alpha into the _Color of fadeMat each frame,
 * advanced by RealTime.deltaTime. fadeOut ramps the alpha toward 1 and fadeIn ramps it toward 0,
 * and Update clamps the alpha and stops at either end. When a scene loads while the screen is
 * fully black, a 0.1 second timer then starts a fade-in at velocity 1.
 */
using UnityEngine;

public class FadeManager : MonoBehaviour {
	
	//------------------------------------//
	//            CONFIG FIELDS           //
    //------------------------------------//
    
    public Material fadeMat;
    
    
    //------------------------------------//
	//       PRIVATE AND PUBLIC FIELDS    //
	//------------------------------------//
	
	private bool isFading         = false;
	/// <summary>
	/// Clamped to exactly 0 or 1 when a fade ends, which are the values isFadeIn and isFadeOut
	/// compare against.
	/// </summary>
	private float bgFadeAlpha     = 0f;
	
	private float fadeTimer           = 0f;
	
    private float fadeVelocity          = 5f;
    private float bgFadeVelocity        = 3f;
	
	//------------------------------------//
	//      SINGLETON SETUP               //
	//------------------------------------//

	private static FadeManager _instance = null;
	public static FadeManager Instance {
		get { return _instance; }
	
	}
	
	[HideInInspector]
	public bool isFadeIn {
		get {
			return !isFading && bgFadeAlpha == 0.0f;
		}
	}
	
	[HideInInspector]
	public bool isFadeOut {
	    get {
	    	return !isFading && bgFadeAlpha == 1.0f;
	    }
	}
	
	//------------------------------------//	
	//          BUILT IN METHODS          //
	//------------------------------------//
	
	// Use this for initialization
	void Awake () {
		// Only the first instance becomes Instance and clears the material, but every instance is
		// kept across scene loads.
		if(_instance == null)
		{
		    _instance = this;
		    fadeMat.SetColor("_Color",new Color(0,0,0,0));
		}
		DontDestroyOnLoad(gameObject);
	}
	
	void OnDestroy () {
		_instance = null;
	}

	void Update() {
		
		//effect fade
		if(isFading) {
	        // At velocity 3 a full fade takes about a third of a second, while fadeIn(1.0f) takes
	        // about one second.
	        bgFadeAlpha += bgFadeVelocity * RealTime.deltaTime;
	        
	        fadeMat.SetColor("_Color",new Color(0,0,0,bgFadeAlpha));
	        
	        if(bgFadeAlpha >= 1.0f) {
	        	bgFadeAlpha = 1;
	        	isFading = false;
	        }
	        if(bgFadeAlpha <= 0.0f) {
	        	bgFadeAlpha = 0;
	        	isFading = false;
	        }
	    }
	    if(fadeTimer > 0) {
	    	fadeTimer -= RealTime.deltaTime;
		    // Fades in only if the screen is still fully black, meaning no other fade started
		    // during the wait.
		    if(fadeTimer <= 0 && Instance != null && Instance.isFadeOut) {
	        	Instance.fadeIn(1.0f);
	        }
	    }
	}
	
	void OnLevelWasLoaded(int level)  {
	    if(Instance != null && Instance.isFadeOut) {
	        this.fadeTimer = 0.1f;
	    }
	}

	//------------------------------------//
	//         PUBLIC METHODS             //
	//------------------------------------//

	public void fadeOut() {
		fadeMat.SetColor("_Color",new Color(0,0,0,0));
	    bgFadeAlpha = 0.01f;
	    
	    bgFadeVelocity = 3f;
	    isFading = true;
	}
	
	public void fadeIn() {
		fadeIn(3f);
	}
	
	public void fadeIn(float velocity) {
		fadeMat.SetColor("_Color",new Color(0,0,0,1));
	    bgFadeAlpha = 0.99f;
	    
	    // The sign of bgFadeVelocity sets the direction, so fadeIn stores it negated and the alpha
	    // falls from 0.99 toward 0.
	    bgFadeVelocity = -velocity;
	    isFading = true;
	}
}
