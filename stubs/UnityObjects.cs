// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour with their lifecycle calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>
		/// Only GameObjects can be copied: passing a component throws InvalidCastException here,
		/// whereas Unity's Instantiate also accepts a component and clones its whole object.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, delegate(GameObject clone) { clone.transform.position = position; clone.transform.localRotation = rotation; });
		}

		/// <summary>Takes effect at the end of the frame, as in Unity.</summary>
		public static void Destroy(Object o)
		{
			if (o is Component) {
				((Component)o).pendingDestroy = true;
			}
			Engine.toDestroy.Add(o);
		}

		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }

		/// <summary>The components of type T on active objects of the scene.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.components.OfType<T>().Where(c => !c.destroyed && c.gameObject.Live && c.gameObject.activeInHierarchy).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;
		bool active = true;

		public Transform transform { get; private set; }
		public int layer;
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public GameObject() : this("New Game Object") { }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>A scene object: not destroyed and not part of a prefab.</summary>
		internal bool Live { get { return !destroyed && !transform.Root.gameObject.isPrefab; } }

		public void SetActive(bool value)
		{
			if (active == value) {
				return;
			}
			if (!value) {
				Engine.Disable(this);
			}
			active = value;
			if (value) {
				Engine.Enable(this);
			}
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c != transform) {
				Engine.components.Add(c);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string typeName) { return AddComponent(Engine.FindType(typeName)); }

		public Component AddComponent(Type type)
		{
			Component c = Engine.Create(type);
			Attach(c);
			Engine.Enable(this);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public Component GetComponent(string typeName)
		{
			return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == typeName);
		}

		/// <summary>Calls the named method, private ones too, on every component of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method name that no component has is silently ignored, unlike Unity, whose default
			// SendMessage logs an error when nothing receives it.
			foreach (Component c in components.ToArray()) {
				Engine.Call(c, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.Live && go.activeInHierarchy && (go.name == name || go.transform.Path.EndsWith("/" + name))) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal bool awoken, enabledCalled, started, pendingDestroy;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string typeName) { return gameObject.GetComponent(typeName); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		internal virtual Component CloneInto(GameObject target)
		{
			// MemberwiseClone copies every field, private and unserialised ones too, and the copy
			// shares any referenced list or array with the original. Unity's Instantiate copies
			// only serialised fields and gives the copy its own lists.
			Component c = (Component)MemberwiseClone();
			c.awoken = c.enabledCalled = c.started = c.pendingDestroy = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				if (value) {
					Engine.Enable(gameObject);
				} else if (enabledCalled) {
					enabledCalled = false;
					Engine.Call(this, "OnDisable", null);
				}
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>World position: the parent's world position plus the local one (no rotation or scale composes).</summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 world = position;
				bool wasActive = gameObject.activeInHierarchy;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = world;
				if (wasActive && !gameObject.activeInHierarchy) {
					Engine.Disable(gameObject);
				} else {
					Engine.Enable(gameObject);
				}
			}
		}

		internal Transform Root { get { return parentTransform == null ? this : parentTransform.Root; } }
		internal string Path { get { return parentTransform == null ? "/" + name : parentTransform.Path + "/" + name; } }

		/// <summary>Finds a child by name or by a "a/b" path, inactive ones too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (t == null) {
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine>();
		internal List<Invocation> invocations = new List<Invocation>();

		internal class Invocation
		{
			public string method;
			public double at;
			public float repeat;
		}

		internal override Component CloneInto(GameObject target)
		{
			MonoBehaviour m = (MonoBehaviour)base.CloneInto(target);
			m.routines = new List<Coroutine>();
			m.invocations = new List<Invocation>();
			return m;
		}

		/// <summary>Runs the routine up to its first yield at once, then each frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.stack.Push(routine);
			routines.Add(c);
			Engine.Step(c);
			return c;
		}

		public void StopAllCoroutines() { routines.Clear(); }

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Invocation { method = methodName, at = Time.now + time, repeat = -1 });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { method = methodName, at = Time.now + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.method == methodName); }
	}
}
