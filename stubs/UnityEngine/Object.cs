// Stand-in for UnityEngine.Object: fake-null after Destroy, deep-cloning Instantiate, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string _name = "";
		internal bool destroyed;

		public string name {
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : _name; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else _name = value; }
		}

		public static bool operator == (Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return this == (o as Object); }
		public override int GetHashCode () { return base.GetHashCode(); }
		/// <summary>
		/// This stub prints only the short type name, for example "Player (GameObject)". Unity
		/// prints the full name with its namespace, for example "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone;
			Host.deferAwake++;
			try {
				clone = cloneTree(src, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) copyFields(pair.Key, pair.Value, map);
				clone.name = src.name + "(Clone)";
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			} finally {
				Host.deferAwake--;
			}
			Host.awaken(clone);
			return map[original];
		}

		static GameObject cloneTree (GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelfValue;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToArray())
				cloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] serializedFields (Type t) {
			FieldInfo[] result;
			if (fieldCache.TryGetValue(t, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type k = t; k != null && k != typeof(Component) && k != typeof(object); k = k.BaseType) {
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
				}
			}
			result = list.ToArray();
			fieldCache[t] = result;
			return result;
		}

		static void copyFields (object src, object dst, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in serializedFields(src.GetType())) {
				object v = f.GetValue(src);
				object copy;
				if (copyValue(v, f.FieldType, map, out copy)) f.SetValue(dst, copy);
			}
		}

		static bool copyValue (object v, Type t, Dictionary<Object, Object> map, out object copy) {
			copy = v;
			if (v == null) return true;
			if (v is Object) {
				Object mapped;
				if (map.TryGetValue((Object)v, out mapped)) copy = mapped;
				return true;
			}
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || vt.IsValueType || v is string) return true;
			if (v is Array) {
				Array a = (Array)v;
				Array b = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e;
					copyValue(a.GetValue(i), vt.GetElementType(), map, out e);
					b.SetValue(e, i);
				}
				copy = b;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				IList b = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) {
					object ce;
					copyValue(e, vt.GetGenericArguments()[0], map, out ce);
					b.Add(ce);
				}
				copy = b;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false)) {
				object b = Activator.CreateInstance(vt, true);
				copyFields(v, b, map);
				copy = b;
				return true;
			}
			return false;
		}

		public static void Destroy (Object obj) {
			if (obj == null) return;
			Host.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target is GameObject ? (GameObject)target : ((Component)target).gameObject;
			// This stub marks the root of the target's hierarchy, even when the target is a child.
			// Unity applies DontDestroyOnLoad only to root objects and gives a warning for a
			// child.
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T> () where T : Object {
			List<T> list = new List<T>();
			foreach (GameObject go in Host.objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (go is T) list.Add(go as T);
				foreach (Component c in go.components) if (c is T) list.Add(c as T);
			}
			return list.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
