// Stand-in for the Unity player loop: scenes built by the host, simulated frames, lifecycle calls, coroutines, invokes, messages and destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host uses to drive the game; everything else is Unity's own surface.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;
		static bool building;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static string SceneName { get; private set; }
		public static bool HasQuit { get; set; }
		/// <summary>Exceptions thrown by game code; like Unity, the engine logs them and runs on.</summary>
		public static List<Exception> Errors = new List<Exception>();

		/// <summary>The builder makes the scene's objects and sets their fields, as the editor would.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Keeps an object out of every scene: it never runs and GameObject.Find does not see it.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			Prune();
			return go;
		}

		public static void SetMouse(Vector2 position, bool held)
		{
			Input.mousePosition = position;
			Input.held = held;
		}

		public static void PressKey(KeyCode key) { Input.keys.Add(key); }

		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.Live && go.transform.parent == null) {
					DestroyNow(go);
				}
			}
			toDestroy.Clear();
			pendingScene = null;
			SceneName = name;
			building = true;
			try {
				scenes[name]();
			} finally {
				building = false;
			}
			Prune();
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) {
					Enable(go);
				}
			}
			if (pendingLoad != null) {
				pendingLoad.isDone = true;
				pendingLoad = null;
			}
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.CeilToInt(seconds / Time.Step - 0.001f); i > 0 && !HasQuit; i--) {
				Frame();
			}
		}

		/// <summary>One frame: Start, Update, coroutines and invokes, OnGUI, destruction, then a pending scene switch.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			// The clock always moves by the fixed Time.Step scaled by timeScale, unlike Unity,
			// where each frame's length follows real elapsed time.
			Time.now += Time.deltaTime;
			Component[] all = components.ToArray();
			foreach (Component c in all) {
				if (Runs(c) && !c.started) {
					c.started = true;
					Call(c, "Start", null);
				}
			}
			// Start, Update and OnGUI are the only per-frame messages here; LateUpdate and
			// FixedUpdate are never called, unlike Unity, which calls them every frame and every
			// physics step.
			foreach (Component c in all) {
				if (Runs(c) && c.started) {
					Call(c, "Update", null);
				}
			}
			foreach (Component c in all) {
				MonoBehaviour m = c as MonoBehaviour;
				// Runs requires the behaviour to be enabled, so while a MonoBehaviour is disabled
				// its coroutines and invokes stop advancing. In Unity, coroutines keep running on
				// a disabled behaviour and stop only when its object is deactivated or it is
				// destroyed.
				if (m != null && Runs(c)) {
					foreach (Coroutine r in m.routines.ToArray()) {
						if (Ready(r)) {
							Step(r);
						}
					}
					m.routines.RemoveAll(r => r.Done);
					foreach (MonoBehaviour.Invocation i in m.invocations.ToArray()) {
						if (Time.now + 1e-6 >= i.at && Runs(c)) {
							if (i.repeat < 0) {
								m.invocations.Remove(i);
							}
							i.at += i.repeat;
							Call(c, i.method, null);
						}
					}
				}
			}
			// OnGUI is called once per frame here, unlike Unity, which calls it several times per
			// frame for layout, repaint and each input event.
			GUI.calls.Clear();
			foreach (Component c in all) {
				if (Runs(c)) {
					Call(c, "OnGUI", null);
				}
			}
			while (toDestroy.Count > 0) {
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingScene != null) {
				LoadScene(pendingScene);
			}
			Input.wasHeld = Input.held;
			Input.keys.Clear();
		}

		static bool Runs(Component c) { return !c.destroyed && !c.pendingDestroy && c.enabledCalled && c.gameObject.Live; }

		static bool Ready(Coroutine r)
		{
			if (r.Done || r.lastFrame == Time.frameCount || Time.now + 1e-6 < r.waitUntil) {
				return false;
			}
			AsyncOperation op = r.waitFor as AsyncOperation;
			Coroutine other = r.waitFor as Coroutine;
			return (op == null || op.isDone) && (other == null || other.Done);
		}

		internal static void Step(Coroutine r)
		{
			r.lastFrame = Time.frameCount;
			try {
				while (r.stack.Count > 0) {
					System.Collections.IEnumerator top = r.stack.Peek();
					if (!top.MoveNext()) {
						r.stack.Pop();
						continue;
					}
					object y = top.Current;
					if (y is System.Collections.IEnumerator) {
						r.stack.Push((System.Collections.IEnumerator)y);
						continue;
					}
					r.waitFor = y as YieldInstruction;
					r.waitUntil = y is WaitForSeconds ? Time.now + ((WaitForSeconds)y).seconds : 0;
					return;
				}
			} catch (Exception e) {
				Report(e);
				r.stack.Clear();
			}
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		static MethodInfo Find(Type type, string name, bool withArgument)
		{
			var key = (type, name, withArgument);
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).ToArray();
					found = candidates.FirstOrDefault(mi => mi.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
				}
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Calls a method by name the way SendMessage does; an exception is logged and kept in Errors.</summary>
		internal static void Call(Component c, string name, object argument)
		{
			MethodInfo mi = Find(c.GetType(), name, argument != null);
			if (mi == null) {
				return;
			}
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { argument ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try {
				mi.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		/// <summary>Runs the constructor so field initialisers run; constructor arguments get their default values.</summary>
		internal static Component Create(Type type)
		{
			ConstructorInfo ctor = type.GetConstructors().OrderBy(ci => ci.GetParameters().Length).First();
			object[] args = ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
			return (Component)ctor.Invoke(args);
		}

		/// <summary>Awake and OnEnable for every component that has become active in a running scene.</summary>
		internal static void Enable(GameObject go)
		{
			if (building || !go.Live || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed || c == go.transform) {
					continue;
				}
				if (!c.awoken) {
					c.awoken = true;
					Call(c, "Awake", null);
				}
				Behaviour b = c as Behaviour;
				if (!c.destroyed && !c.enabledCalled && (b == null || b.enabled) && go.activeInHierarchy) {
					c.enabledCalled = true;
					Call(c, "OnEnable", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Enable(child.gameObject);
			}
		}

		/// <summary>OnDisable for every enabled component below go; their coroutines stop, as in Unity.</summary>
		internal static void Disable(GameObject go)
		{
			if (building || !go.Live) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null) {
					m.routines.Clear();
				}
				if (c.enabledCalled) {
					c.enabledCalled = false;
					Call(c, "OnDisable", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Disable(child.gameObject);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) {
				return;
			}
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = (Component)o;
				if (c.enabledCalled) {
					c.enabledCalled = false;
					Call(c, "OnDisable", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				return;
			}
			Disable(go);
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
			MarkDestroyed(go);
			Prune();
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children) {
				MarkDestroyed(child.gameObject);
			}
		}

		static void Prune()
		{
			objects.RemoveAll(g => !g.Live);
			components.RemoveAll(c => c.destroyed || !c.gameObject.Live);
		}

		/// <summary>Copies an object with its children and components; references inside the copy point at the copy.</summary>
		internal static GameObject Clone(GameObject original, Action<GameObject> place)
		{
			bool wasBuilding = building;
			building = true;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (Object copy in map.Values) {
				for (Type t = copy.GetType(); copy is Component && t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(copy) as Object;
						Object mapped;
						if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) {
							f.SetValue(copy, mapped);
						}
					}
				}
			}
			if (place != null) {
				place(clone);
			}
			building = wasBuilding;
			Enable(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.layer = source.layer;
			if (!source.activeSelf) {
				go.SetActive(false);
			}
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components) {
				if (c != source.transform && !c.destroyed) {
					Component copy = c.CloneInto(go);
					go.Attach(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in source.transform.children) {
				CloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}
	}
}
