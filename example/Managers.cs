using UnityEngine;

/// The three manager prefabs that outlive a scene (SoundManager, ParticleManager, FadeManager). Like prefab
/// assets they sit under one inactive holder kept across scene loads, so they never run. The menu hands them
/// to MenuManager; a level loaded without the menu instantiates them itself.
public static class Managers {
	static GameObject holder;

	public static GameObject prefab (string name) {
		if (holder == null) {
			holder = new GameObject("Prefabs");
			holder.SetActive(false);
			Object.DontDestroyOnLoad(holder);
			Art.fill(Art.child(holder.transform, "SoundManager").AddComponent<SoundManager>());
			Art.fill(Art.child(holder.transform, "FadeManager").AddComponent<FadeManager>());
			ParticleManager particles = Art.fill(Art.child(holder.transform, "ParticleManager").AddComponent<ParticleManager>());
			// the effect prefabs are not kept under the manager, whose clear() destroys its children
			Transform effects = Art.child(holder.transform, "Effects").transform;
			foreach (Transform effect in particles.transform) effect.SetParent(effects, false);
			foreach (GameObject trail in particles.trails) trail.AddComponent<TrailController>();
		}
		return holder.transform.Find(name).gameObject;
	}

	/// The managers that the menu creates (DontDestroyOnLoad), made when a level is loaded without it.
	public static void ensure () {
		if (SoundManager.Instance == null) keep(prefab("SoundManager"));
		if (ParticleManager.Instance == null) keep(prefab("ParticleManager"));
		if (FadeManager.Instance == null) keep(prefab("FadeManager"));
	}

	static void keep (GameObject prefab) {
		Object.DontDestroyOnLoad(Object.Instantiate(prefab, Vector3.zero, Quaternion.identity));
	}
}
