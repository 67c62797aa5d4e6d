// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }

		public bool CompareTag (string t) { return go.tag == t; }
		public Component GetComponent (Type type) { return go.GetComponent(type); }
		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public T[] GetComponents<T> () { return go.GetComponents<T>(); }
		public Component GetComponentInChildren (Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage (string methodName) { go.SendMessage(methodName); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void SendMessage (string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		[SerializeField] internal bool m_Enabled = true;
		/// <summary>
		/// Setting enabled only stores the flag and sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.startCoroutine(this, routine); }
		public void Invoke (string methodName, float time) { Host.invoke(this, methodName, time); }
		public void CancelInvoke (string methodName) { Host.cancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waiting;
		internal float until;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
