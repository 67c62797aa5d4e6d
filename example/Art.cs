using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// Fills the art fields of a component (sprites, labels, panels, particles, audio, animators, materials,
/// curves, plain objects) that are still empty with blank placeholders, so the scripts have something to
/// drive. References between the project's own components are set by the scene builders, not here.
public static class Art {
	static readonly Type[] artTypes = {
		typeof(UISprite), typeof(UILabel), typeof(UIPanel), typeof(tk2dSprite), typeof(tk2dSpriteAnimator),
		typeof(ParticleSystem), typeof(AudioSource), typeof(Animator), typeof(TrailRenderer)
	};

	/// Fills every empty art field of c; arrays get `count` elements unless `sizes` names another length.
	public static T fill<T> (T c, int count = 6, Dictionary<string, int> sizes = null) where T : Component {
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
				object value = f.GetValue(c);
				if (f.FieldType.IsArray) {
					Array a = (Array)value;
					if (a != null && a.Length > 0) continue;
					Type e = f.FieldType.GetElementType();
					if (!isArt(e)) continue;
					int n = sizes != null && sizes.ContainsKey(f.Name) ? sizes[f.Name] : count;
					Array made = Array.CreateInstance(e, n);
					for (int i = 0; i < n; i++) made.SetValue(make(e, c.transform, f.Name + i), i);
					f.SetValue(c, made);
				} else if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null)) {
					if (isArt(f.FieldType)) f.SetValue(c, make(f.FieldType, c.transform, f.Name));
				}
			}
		return c;
	}

	static bool isArt (Type t) {
		return Array.IndexOf(artTypes, t) >= 0 || t == typeof(GameObject) || t == typeof(Transform) || t == typeof(Material)
			|| t == typeof(Texture2D) || t == typeof(AnimationCurve);
	}

	/// One blank placeholder of the given type, as a child of parent where it is an object in the scene.
	public static object make (Type t, Transform parent, string name) {
		if (t == typeof(Material)) return new Material { name = name };
		if (t == typeof(Texture2D)) return new Texture2D { name = name };
		if (t == typeof(AnimationCurve)) return new AnimationCurve();
		GameObject go = child(parent, name);
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform)) return go.transform;
		if (typeof(UIWidget).IsAssignableFrom(t) && go.transform.parent.GetComponent<UIRect>() == null) {
			// a widget's parent rect is read (label.parent); give it a panel of its own
			GameObject panel = child(parent, name + "Panel");
			go.transform.SetParent(panel.transform, false);
			panel.AddComponent<UIPanel>();
		}
		return go.AddComponent(t);
	}

	public static GameObject child (Transform parent, string name) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}
}
