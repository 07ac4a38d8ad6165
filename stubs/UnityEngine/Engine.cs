// Stand-in for the Unity player loop (not an engine type: the driver that the host and tests call).
// Engine.Frame(dt) runs one frame: the main-thread queue, pending scene loads, pending Starts,
// the mouse messages, FixedUpdate, Update, coroutines, WaitForEndOfFrame, then the destroys that are due. Messages are found
// by reflection, private and inherited-private ones included. Also Time and the coroutine yield types.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const int DontDestroyHandle = -1;
		internal static int ActiveHandle => UnityEngine.SceneManagement.SceneManager.activeHandle;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Behaviour> pendingStart = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly ConcurrentQueue<Action> mainQueue = new ConcurrentQueue<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static int suspend;

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.realtimeSinceStartup += dt;
			while (mainQueue.TryDequeue(out var a)) Guard(a);
			UnityEngine.SceneManagement.SceneManager.RunPending();
			foreach (var b in pendingStart.ToArray())
			{
				if (b.destroyed) { pendingStart.Remove(b); continue; }
				if (!b.isActiveAndEnabled || b.go.asset) continue;
				pendingStart.Remove(b);
				b.started = true;
				Send(b, "Start");
			}
			behaviours.RemoveAll(b => b.destroyed);
			var live = behaviours.ToArray();
			MouseMessages();
			foreach (var b in live) if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, "FixedUpdate");
			foreach (var b in live) if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, "Update");
			RunCoroutines(false);
			RunCoroutines(true);
			foreach (var d in pendingDestroy.ToArray())
				if (d.Value <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
		}

		static GameObject mouseDown;

		// OnMouseDown, OnMouseOver and OnMouseUp (to the object pressed) for the scripts on the active BoxCollider2D
		// under Input.mousePosition, seen through Camera.main.
		static void MouseMessages()
		{
			var cam = Camera.main;
			if (cam == null) return;
			var p = cam.ScreenToWorldPoint(Input.mousePosition);
			var over = behaviours.OfType<BoxCollider2D>().LastOrDefault(c => !c.destroyed && c.isActiveAndEnabled && !c.go.asset && Hit(c, p))?.go;
			if (Input.GetMouseButtonDown(0)) { mouseDown = over; SendTo(over, "OnMouseDown"); }
			SendTo(over, "OnMouseOver");
			if (Input.GetMouseButtonUp(0)) { SendTo(mouseDown, "OnMouseUp"); mouseDown = null; }
		}

		static bool Hit(BoxCollider2D c, Vector3 p)
		{
			var s = c.transform.lossyScale;
			var centre = c.transform.position + new Vector3(c.offset.x * s.x, c.offset.y * s.y, 0);
			return Math.Abs(p.x - centre.x) <= Math.Abs(c.size.x * s.x) / 2 && Math.Abs(p.y - centre.y) <= Math.Abs(c.size.y * s.y) / 2;
		}

		static void SendTo(GameObject g, string msg)
		{
			if (g == null || g.destroyed) return;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed && b.isActiveAndEnabled) Send(b, msg);
		}

		/// <summary>Queues work (from any thread) for the start of the next frame.</summary>
		public static void RunOnMainThread(Action a) => mainQueue.Enqueue(a);

		/// <summary>Hands in the scene table (see Loader.cs for the format).</summary>
		public static void LoadScenes(string tableText) => UnityEngine.SceneManagement.SceneManager.SetTable(tableText);

		/// <summary>Builds a live object (awake) from prefab text in the active scene.</summary>
		public static GameObject LoadPrefabText(string text) => Loader.Build(text, false, ActiveHandle).FirstOrDefault();

		/// <summary>The root objects of the loaded scenes (DontDestroyOnLoad ones included).</summary>
		public static IEnumerable<GameObject> Roots => LiveObjects().Where(g => g.transform.parent == null);

		/// <summary>Destroys every object and clears scenes, time, queues, caches and input (for tests).</summary>
		public static void Reset()
		{
			while (Roots.Any()) foreach (var g in Roots.ToArray()) DestroyNow(g); // and what an OnDestroy makes
			objects.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			while (mainQueue.TryDequeue(out _)) { }
			suspend = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.frameCount = 0;
			UnityEngine.SceneManagement.SceneManager.Clear();
			Resources.Clear();
			PlayerPrefs.Reload();
			Input.Clear();
			mouseDown = null;
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
		}

		internal static GameObject[] LiveObjects() => objects.Where(g => !g.destroyed && !g.asset).ToArray();
		internal static void Register(GameObject g) => objects.Add(g);

		internal static void Added(Behaviour b)
		{
			behaviours.Add(b);
			if (suspend == 0 && !b.go.asset && b.go.activeInHierarchy) AwakeAndEnable(b);
		}

		static void AwakeAndEnable(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				pendingStart.Add(b);
				Send(b, "Awake");
			}
			if (b.enabledFlag && !b.enableSent && !b.destroyed && b.go.activeInHierarchy) { b.enableSent = true; Send(b, "OnEnable"); }
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (var c in g.transform.children.ToArray()) foreach (var x in Tree(c.gameObject)) yield return x;
		}

		/// <summary>Awake/OnEnable for the active part of g's tree, in tree order.</summary>
		internal static void Wake(GameObject g)
		{
			if (suspend > 0 || g.asset) return;
			foreach (var o in Tree(g))
				if (o.activeInHierarchy)
					foreach (var c in o.components.OfType<Behaviour>().ToArray()) if (!c.destroyed) AwakeAndEnable(c);
		}

		internal static void Sleep(GameObject g)
		{
			if (suspend > 0 || g.asset) return;
			foreach (var o in Tree(g))
				foreach (var c in o.components.OfType<Behaviour>().ToArray())
				{
					coroutines.RemoveAll(r => r.owner == c);
					if (c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
				}
		}

		internal static void ScheduleDestroy(Object o, float at) => pendingDestroy.Add(new KeyValuePair<Object, float>(o, at));

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Sleep(g);
				foreach (var x in Tree(g).ToArray())
				{
					foreach (var c in x.components.OfType<Behaviour>().ToArray()) if (c.awoken && !g.asset) Send(c, "OnDestroy");
					foreach (var c in x.components) c.destroyed = true;
					x.destroyed = true;
					objects.Remove(x);
				}
				g.transform.parentT?.children.Remove(g.transform);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				if (c is Behaviour b)
				{
					coroutines.RemoveAll(r => r.owner == b);
					if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
					if (b.awoken) Send(b, "OnDestroy");
				}
				c.go?.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		internal static void Send(Behaviour b, string msg, object arg = null)
		{
			var key = (b.GetType(), msg);
			if (!messages.TryGetValue(key, out var m))
			{
				for (var t = b.GetType(); m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == msg && x.GetParameters().Length == (arg == null ? 0 : 1));
				messages[key] = m;
			}
			if (m == null) return;
			Guard(() =>
			{
				var r = m.Invoke(b, arg == null ? null : new[] { arg });
				if (r is IEnumerator e && b is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e);
			});
		}

		/// <summary>Sends a message (e.g. OnLevelWasLoaded) to every active behaviour.</summary>
		internal static void Broadcast(string msg, object arg)
		{
			foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.awoken && b.isActiveAndEnabled && !b.go.asset) Send(b, msg, arg);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Coroutine only)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && (only == null || c == only)).ToArray()) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			while (true)
			{
				if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; coroutines.Remove(c); return; }
				if (c.done) return;
				if (!moved) { c.stack.Pop(); if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; } continue; }
				var y = top.Current;
				if (y is IEnumerator e) { c.stack.Push(e); continue; }
				c.wait = y;
				c.waitFrame = Time.frameCount;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				bool ready = c.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && Time.frameCount > c.waitFrame && (c.wait switch
				{
					WaitForSeconds _ => Time.time >= c.resumeAt,
					CustomYieldInstruction y => !y.keepWaiting,
					AsyncOperation a => a.isDone,
					Coroutine o => o.done,
					_ => true
				});
				if (ready) Step(c);
			}
		}

		internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			suspend++;
			try
			{
				var pairs = new List<(Component, Component)>();
				GameObject Make(GameObject s, Transform parent)
				{
					var g = new GameObject(s.name) { activeSelfFlag = s.activeSelfFlag };
					if (s.transform is RectTransform sr) { g.AddComponent<RectTransform>(); ((RectTransform)g.transform).CopyRect(sr); }
					g.transform.CopyFrom(s.transform);
					if (parent != null) { parent.children.Add(g.transform); g.transform.parentT = parent; g.sceneHandle = parent.gameObject.sceneHandle; }
					map[s] = g; map[s.transform] = g.transform;
					foreach (var c in s.components.ToArray())
					{
						if (c is Transform) continue;
						var n = (Component)Activator.CreateInstance(c.GetType(), true);
						g.Attach(n);
						if (n is Behaviour nb) { nb.enabledFlag = ((Behaviour)c).enabledFlag; Added(nb); }
						map[c] = n;
						pairs.Add((c, n));
					}
					foreach (var ch in s.transform.children.ToArray()) Make(ch.gameObject, g.transform);
					return g;
				}
				var root = Make(src, null);
				foreach (var (a, b) in pairs)
					for (var t = a.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					{
						bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (engine ? !f.IsInitOnly : Loader.Serialized(f)) f.SetValue(b, CopyValue(f.GetValue(a), map));
					}
				return root;
			}
			finally { suspend--; }
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case Array arr:
					var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
					for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
					return na;
				case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in list) nl.Add(CopyValue(x, map));
					return nl;
			}
			return Loader.IsEvent(v.GetType()) ? Activator.CreateInstance(v.GetType(), true) : v;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal float resumeAt;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction { public abstract bool keepWaiting { get; } }
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		public float progress => isDone ? 1 : 0;
		public bool allowSceneActivation { get; set; } = true;
	}
	public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }
}
