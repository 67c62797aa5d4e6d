using UnityEngine;

/// The three manager prefabs that outlive a scene (SoundManager, ParticleManager, FadeManager), each
/// made under the given holder, which must be inactive so that the prefab never runs. The menu scene
/// hands them to MenuManager; a level loaded without the menu instantiates them itself.
public static class Managers {
	static GameObject effects;

	public static GameObject soundManagerPrefab (Transform holder) {
		GameObject go = Art.child(holder, "SoundManager");
		Art.fill(go.AddComponent<SoundManager>());
		return go;
	}

	/// The effect prefabs are kept under one inactive root that outlives every scene, as assets do: not
	/// under the manager, whose clear() destroys its children, nor under a holder that goes with its scene.
	public static GameObject particleManagerPrefab (Transform holder) {
		GameObject go = Art.child(holder, "ParticleManager");
		ParticleManager particles = Art.fill(go.AddComponent<ParticleManager>());
		if (effects == null) {
			effects = new GameObject("ParticlePrefabs");
			effects.SetActive(false);
			Object.DontDestroyOnLoad(effects);
		}
		foreach (Transform effect in go.transform) effect.SetParent(effects.transform, false);
		foreach (GameObject trail in particles.trails) trail.AddComponent<TrailController>();
		return go;
	}

	public static GameObject fadeManagerPrefab (Transform holder) {
		GameObject go = Art.child(holder, "FadeManager");
		Art.fill(go.AddComponent<FadeManager>());
		return go;
	}
}
