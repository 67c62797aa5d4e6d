// The host side of the engine stand-in: it does what the Unity player does around the game's scripts.
// Scenes are registered as builders, frames run at a fixed step (Awake/Start, FixedUpdate + physics, Update,
// Invoke, coroutines, LateUpdate, end-of-frame, Destroy, LoadLevel), and the host presses keys and reads
// what was logged, opened or asked to quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<string> sceneOrder = new List<string>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<MonoBehaviour, string>> invokes = new List<KeyValuePair<MonoBehaviour, string>>();
		static List<float> invokeTimes = new List<float>();
		internal static List<Object> destroyQueue = new List<Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Dictionary<KeyCode, int> releaseFrame = new Dictionary<KeyCode, int>();
		static float fixedAccumulator;
		internal static int deferAwake;
		internal static string pendingLevel;

		public static float frameStep = 0.02f;
		public static List<string> logs = new List<string>();
		public static List<string> openedUrls = new List<string>();
		public static bool quitRequested;
		public static string sceneName = "";
		public static Action<string> output = Console.WriteLine;

		public static void print (string line) {
			logs.Add(line);
			if (output != null) output(line);
		}
		internal static void error (string line) { print("Error: " + line); }

		public static void registerScene (string name, Action build) {
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}

		/// Wipes every object, timer and recorded output (scene registrations stay), for a fresh run.
		public static void reset () {
			foreach (GameObject go in objects.ToArray()) destroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); invokeTimes.Clear(); destroyQueue.Clear();
			releaseFrame.Clear(); Input.clear(); logs.Clear(); openedUrls.Clear();
			quitRequested = false; pendingLevel = null; sceneName = ""; fixedAccumulator = 0;
			Time.reset();
			Physics.reset();
		}

		/// Destroys all but DontDestroyOnLoad objects, builds the named scene, wakes it and sends OnLevelWasLoaded.
		public static void loadScene (string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) { error("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) destroyNow(go);
			print("Loaded scene " + name);
			sceneName = name;
			int before = objects.Count;
			deferAwake++;
			try { build(); } finally { deferAwake--; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) awaken(go);
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && ((Behaviour)c).enabled) send((MonoBehaviour)c, "OnLevelWasLoaded", sceneOrder.IndexOf(name), true);
		}

		public static void press (KeyCode key) { hold(key, 0f); }
		/// Holds the key down from the next frame for the given seconds (at least one frame).
		public static void hold (KeyCode key, float seconds) {
			Input.down(key, Time.frameCount + 1);
			releaseFrame[key] = Time.frameCount + 1 + Math.Max(1, (int)Math.Round(seconds / frameStep));
		}
		public static void setAxis (string name, float value) { Input.axes[name] = value; }

		public static void run (float seconds) {
			// The frame count is seconds divided by frameStep, rounded: run(1) at a step of 0.02
			// gives 50 frames. Application.Quit does not close anything as a built player would.
			// It only keeps run from starting further frames.
			int frames = (int)Math.Round(seconds / frameStep);
			for (int i = 0; i < frames && !quitRequested; i++) frame();
		}

		public static void frame () {
			Time.frameCount++;
			foreach (KeyValuePair<KeyCode, int> r in new List<KeyValuePair<KeyCode, int>>(releaseFrame))
				if (r.Value <= Time.frameCount) { Input.up(r.Key, Time.frameCount); releaseFrame.Remove(r.Key); }
			Time.unscaledDeltaTime = frameStep;
			Time.unscaledTime += frameStep;
			Time.realtimeSinceStartup += frameStep;
			Time.deltaTime = frameStep * Time.timeScale;
			Time.time += Time.deltaTime;

			runStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				broadcast("FixedUpdate");
				Physics.step(Time.fixedDeltaTime);
				runStarts();
			}
			Time.deltaTime = frameStep * Time.timeScale;
			runStarts();
			broadcast("Update");
			runInvokes();
			runCoroutines(false);
			broadcast("LateUpdate");
			runCoroutines(true);
			runDestroys();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				loadScene(level);
			}
		}

		internal static void register (GameObject go) { objects.Add(go); }

		static void broadcast (string message) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && mb.started && !mb.destroyed && go.activeInHierarchy) send(mb, message, null, false);
				}
			}
		}

		static void runStarts () {
			bool any = true;
			while (any) {
				any = false;
				foreach (GameObject go in objects.ToArray()) {
					if (go.destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || mb.started || !mb.awoken || !mb.enabled || mb.destroyed) continue;
						mb.started = true;
						any = true;
						send(mb, "Start", null, false);
					}
				}
			}
		}

		/// Awake for every component of this tree that is active now and not yet awake.
		internal static void awaken (GameObject root) {
			if (deferAwake > 0 || root.destroyed || !root.activeInHierarchy) return;
			List<MonoBehaviour> woken = new List<MonoBehaviour>();
			gather(root, woken);
			foreach (MonoBehaviour mb in woken) {
				if (mb.destroyed) continue;
				if (!mb.awoken) { mb.awoken = true; send(mb, "Awake", null, false); }
			}
		}
		static void gather (GameObject go, List<MonoBehaviour> list) {
			if (!go.activeSelfValue) return;
			foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.children.ToArray()) gather(child.gameObject, list);
		}
		/// Stops the coroutines of a tree that has just gone inactive, as Unity does.
		internal static void disableTree (GameObject root) {
			bool self = root.activeSelfValue;
			root.activeSelfValue = true;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			gather(root, list);
			root.activeSelfValue = self;
			foreach (Coroutine c in coroutines) if (list.Contains(c.owner)) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		/// Calls the named message on the behaviour (private and inherited methods too); true if it had one.
		internal static bool send (MonoBehaviour target, string name, object arg, bool withArg) {
			MethodInfo m = find(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { withArg ? arg : null };
			try {
				object result = m.Invoke(target, args);
				if (result is IEnumerator) startCoroutine(target, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException ?? e;
				print(inner.GetType().FullName + ": " + inner.Message + " (" + target.GetType().Name + "." + name + ")" + firstFrame(inner));
			}
			return true;
		}
		static string firstFrame (Exception e) {
			string s = e.StackTrace ?? "";
			int i = s.IndexOf('\n');
			return "\n" + (i > 0 ? s.Substring(0, i) : s).Trim();
		}
		static MethodInfo find (Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
			methods[key] = m;
			return m;
		}

		internal static Coroutine startCoroutine (MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy) {
				error("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
				co.done = true;
				return co;
			}
			step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}
		internal static void stopCoroutines (MonoBehaviour owner) {
			foreach (Coroutine c in coroutines) if (c.owner == owner) c.done = true;
			coroutines.RemoveAll(c => c.owner == owner);
		}
		static void step (Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				print(e.GetType().FullName + ": " + e.Message + " (coroutine of " + co.owner.GetType().Name + ")" + firstFrame(e));
				more = false;
			}
			if (!more) { co.done = true; return; }
			co.waiting = co.routine.Current;
			if (co.waiting is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.waiting).seconds;
			if (co.waiting is IEnumerator) co.waiting = startCoroutine(co.owner, (IEnumerator)co.waiting);
		}
		static void runCoroutines (bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				object w = co.waiting;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.until;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w != null && !(w is YieldInstruction) && !(w is ValueType)) ready = isDone(w);
				else ready = true;
				if (ready) step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
		/// A request (WWW) is waited for in real time at the frame that asks, so its answer comes in
		/// one frame of game time however fast frames run.
		static bool isDone (object w) {
			PropertyInfo p = w.GetType().GetProperty("isDone");
			if (p == null) return true;
			// Unlike Unity, which checks again on a later frame, this blocks the whole frame for
			// up to 10 seconds of real time. If the request is still not done, it returns false
			// and the coroutine checks again next frame.
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			while (!(bool)p.GetValue(w) && clock.ElapsedMilliseconds < 10000) System.Threading.Thread.Sleep(1);
			return (bool)p.GetValue(w);
		}

		internal static void invoke (MonoBehaviour owner, string name, float delay) {
			invokes.Add(new KeyValuePair<MonoBehaviour, string>(owner, name));
			invokeTimes.Add(Time.time + delay);
		}
		internal static void cancelInvoke (MonoBehaviour owner, string name) {
			for (int i = invokes.Count - 1; i >= 0; i--)
				if (invokes[i].Key == owner && invokes[i].Value == name) { invokes.RemoveAt(i); invokeTimes.RemoveAt(i); }
		}
		static void runInvokes () {
			for (int i = 0; i < invokes.Count; i++) {
				if (invokeTimes[i] > Time.time) continue;
				KeyValuePair<MonoBehaviour, string> call = invokes[i];
				invokes.RemoveAt(i); invokeTimes.RemoveAt(i); i--;
				if (call.Key != null) send(call.Key, call.Value, null, false);
			}
		}

		static void runDestroys () {
			List<Object> due = new List<Object>(destroyQueue);
			destroyQueue.Clear();
			foreach (Object obj in due) destroyNow(obj);
		}
		internal static void destroyNow (Object obj) {
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				// Destroying a Transform destroys its whole GameObject here, while Unity refuses
				// to destroy a Transform component and logs an error.
				if (c is Transform) { destroyNow(c.gameObject); return; }
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) send((MonoBehaviour)c, "OnDestroy", null, false);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				stopCoroutines(c as MonoBehaviour);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) destroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) send((MonoBehaviour)c, "OnDestroy", null, false);
			foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour) stopCoroutines((MonoBehaviour)c); }
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
			Physics.forget(go);
		}
	}
}
