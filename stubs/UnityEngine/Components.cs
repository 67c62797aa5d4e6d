// Stand-ins for UnityEngine's presentation components: audio, particles, animators, trails
// and the camera keep their state and do nothing else (nothing is drawn or heard).
namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public static Camera main {
			get {
				foreach (GameObject go in Host.objects)
					if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
	}

	public class AudioListener : Behaviour {
		public static bool pause;
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;
		public bool ignoreListenerPause;
		public bool ignoreListenerVolume;
		bool playing;
		/// <summary>
		/// isPlaying stays true until Stop is called because no clip ever ends, while in Unity it
		/// turns false when the clip finishes.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
		public void Clear () { }
	}

	public class Animator : Behaviour {
		public void SetBool (string name, bool value) { }
		public void SetTrigger (string name) { }
	}

	public class TrailRenderer : Component {
		public float time = 1f;
	}
}
