// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour: the component list,
// activation (with Awake/OnEnable/OnDisable), lookups by class, base class or interface (a true null when
// absent), and GameObject.Find by name or a/b/c path over active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, asset;
		internal int sceneHandle;
		public Transform transform { get; internal set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			sceneHandle = Engine.ActiveHandle;
			transform = new Transform();
			Attach(transform);
			Engine.Register(this);
			if (components != null) foreach (var t in components) AddComponent(t);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public GameObject gameObject => this;
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (!was && activeInHierarchy) Engine.Wake(this);
			else if (was && !activeInHierarchy) Engine.Sleep(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (typeof(Transform).IsAssignableFrom(type) || type.Namespace == "UnityEngine.UI")
			{
				if (!(transform is RectTransform) && (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI")) ToRect();
				if (typeof(Transform).IsAssignableFrom(type)) return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b) Engine.Added(b);
			return c;
		}

		void ToRect()
		{
			var old = transform;
			var rt = new RectTransform();
			rt.CopyFrom(old);
			rt.go = this;
			components[components.IndexOf(old)] = rt;
			transform = rt;
			rt.children.AddRange(old.children);
			foreach (var ch in rt.children) ch.parentT = rt;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			rt.parentT = old.parentT;
			old.destroyed = true;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.Where(c => c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			void Walk(GameObject g)
			{
				if (!includeInactive && !g.activeInHierarchy) return;
				list.AddRange(g.components.Where(type.IsInstanceOfType));
				foreach (var ch in g.transform.children.ToArray()) Walk(ch.gameObject);
			}
			Walk(this);
			return list.ToArray();
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type type)
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			var path = name.Trim('/').Split('/');
			foreach (var g in Engine.LiveObjects())
			{
				if (g.name != path[0] || !g.activeInHierarchy || (name.StartsWith("/") && g.transform.parent != null)) continue;
				var t = path.Length == 1 ? g.transform : g.transform.Find(string.Join("/", path.Skip(1)));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true, awoken, enableSent, started;
		public bool enabled
		{
			get => enabledFlag;
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour m && go != null && go.activeInHierarchy && awoken)
				{
					if (value && !enableSent) { enableSent = true; Engine.Send(m, "OnEnable"); }
					else if (!value && enableSent) { enableSent = false; Engine.Send(m, "OnDisable"); }
				}
			}
		}
		public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
		public static void print(object message) => Debug.Log(message);
	}
}
