// Stand-in for the Unity engine's asset loading: Resources.Load/Load<T>/LoadAsync and the loader that
// makes objects from prefab files and scene entries, filling their serialized fields as the engine does.
//
// Prefab and scene text format (files <path>.prefab under Resources/, and the host's scene table):
//   # comment line
//   Name: Full.Type.Name, Other.Type     an object: its name, ':' then its components (full type names,
//                                        searched in all loaded assemblies; the list may be empty)
//     Child: UnityEngine.UI.Button       two spaces of indentation per level: a child of the line above
//       .field = 3                       a field of the object one level less indented, on the first of
//                                        its components that has it: an array/List gets that many blank
//                                        elements (components on blank children named field0, field1...;
//                                        strings empty); a string, number, bool or enum gets the value
//                                        (Vector2/3, Color: "x,y[,z[,w]]"; a Sprite: a blank one of that name)
//       .a.b = 2                         b of the value of field a (a blank one when a is null)
//       .field -> Some/Relative/Path     a reference: the object at that path relative to the prefab root
//                                        ("." is the root), or its component of the field's type
//       !inactive                        that object (one level less indented) starts inactive
// A prefab file holds one root object. A scene table holds several scenes, each introduced by a line
// [SceneName] followed by its root objects. Every object gets a RectTransform. After the explicit fields,
// each null serialized field (public or [SerializeField]) of the game's scripts is filled: a Component or
// GameObject field with a blank child named after the field carrying that component (filled the same way),
// a UnityEvent with a new one, an array or List with an empty one, a string with "", art with a blank
// placeholder, a [Serializable] class with a new instance. Then the active objects get Awake in tree order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Loader
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

		internal static bool IsEvent(Type t)
		{
			for (var b = t; b != null; b = b.BaseType) if (b.FullName == "UnityEngine.Events.UnityEventBase") return true;
			return t.Namespace == "UnityEngine.Events" && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
		}

		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
			if (t == null)
			{
				var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
				foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Where(f => !loaded.Contains(Path.GetFileNameWithoutExtension(f))))
					try { t = t ?? Assembly.Load(AssemblyName.GetAssemblyName(dll)).GetType(name); } catch (Exception) { }
			}
			return types[name] = t;
		}

		/// <summary>Builds the root objects written in text; asset ones (prefabs) stay asleep and out of the scenes.</summary>
		internal static List<GameObject> Build(string text, bool asset, int sceneHandle)
		{
			var roots = new List<GameObject>();
			var stack = new List<GameObject>();
			var sets = new List<(GameObject obj, string field, string op, string value)>();
			var inactive = new List<GameObject>();
			Engine.suspend++;
			try
			{
				foreach (var raw in text.Split('\n'))
				{
					var line = raw.TrimEnd('\r');
					var t = line.Trim();
					if (t.Length == 0 || t.StartsWith("#")) continue;
					int depth = Math.Min((line.Length - line.TrimStart(' ').Length) / 2, stack.Count);
					var owner = stack.Count == 0 ? null : stack[Math.Max(depth, 1) - 1];
					if (owner != null && t == "!inactive") { inactive.Add(owner); continue; }
					if (owner != null && t.StartsWith("."))
					{
						int arrow = t.IndexOf("->"), eq = t.IndexOf('=');
						int at = arrow >= 0 && (eq < 0 || arrow < eq) ? arrow : eq;
						if (at < 0) { Debug.LogWarning("Loader: bad field line: " + t); continue; }
						sets.Add((owner, t.Substring(1, at - 1).Trim(), at == arrow ? "->" : "=", t.Substring(at + (at == arrow ? 2 : 1)).Trim()));
						continue;
					}
					int colon = t.IndexOf(':');
					var go = New(colon < 0 ? t : t.Substring(0, colon).Trim(), depth == 0 ? null : stack[depth - 1], asset, sceneHandle);
					if (depth == 0) roots.Add(go);
					stack.RemoveRange(depth, stack.Count - depth);
					stack.Add(go);
					foreach (var n in (colon < 0 ? "" : t.Substring(colon + 1)).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
					{
						var ty = FindType(n);
						if (ty == null) Debug.LogWarning("Loader: unknown component type " + n);
						else go.AddComponent(ty);
					}
				}
				foreach (var s in sets) Set(s.obj, roots, s.field, s.op, s.value);
				foreach (var r in roots) foreach (var g in Tree(r).ToArray()) Fill(g, 0);
				foreach (var g in inactive) g.activeSelfFlag = false;
			}
			finally { Engine.suspend--; }
			if (!asset) foreach (var r in roots) Engine.Wake(r);
			return roots;
		}

		static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

		static GameObject New(string name, GameObject parent, bool asset, int sceneHandle)
		{
			var go = new GameObject(name) { asset = asset, sceneHandle = sceneHandle };
			go.AddComponent<RectTransform>();
			if (parent != null) { go.transform.parentT = parent.transform; parent.transform.children.Add(go.transform); }
			return go;
		}

		static void Set(GameObject obj, List<GameObject> roots, string path, string op, string value)
		{
			var parts = path.Split(new[] { '.' }, 2);
			foreach (var c in obj.components)
				if (Member(c.GetType(), parts[0], out var f, out var p)) { Apply(c, obj, f, p, parts, roots, op, value); return; }
			Debug.LogWarning("Loader: no field " + path + " on " + obj.name);
		}

		static bool Member(Type type, string name, out FieldInfo f, out PropertyInfo p)
		{
			f = null; p = null;
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				f = t.GetField(name, All);
				p = f == null ? t.GetProperty(name, All) : null;
				if (f != null || (p != null && p.CanWrite)) return true;
			}
			return false;
		}

		// Sets target's member; "a.b" sets b on the value of a (a blank one when a is null).
		static void Apply(object target, GameObject owner, FieldInfo f, PropertyInfo p, string[] parts, List<GameObject> roots, string op, string value)
		{
			var ft = f?.FieldType ?? p.PropertyType;
			object v;
			try
			{
				if (parts.Length == 2)
				{
					v = f != null ? f.GetValue(target) : p.GetValue(target);
					if (v == null) v = Blank(ft, owner, parts[0], 0);
					if (v == null) throw new ArgumentException(parts[0] + " is null");
					if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
					var sub = parts[1].Split(new[] { '.' }, 2);
					var go = (v as Component)?.gameObject ?? v as GameObject;
					if (Member(v.GetType(), sub[0], out var f2, out var p2)) Apply(v, go ?? owner, f2, p2, sub, roots, op, value);
					else if (go != null) Set(go, roots, parts[1], op, value);
					else throw new ArgumentException("no field " + sub[0]);
					return;
				}
				v = op == "->" ? Ref(owner, roots, value, ft) : Value(ft, value, owner, parts[0]);
			}
			catch (Exception e) { Debug.LogWarning("Loader: ." + string.Join(".", parts) + " " + op + " " + value + " on " + owner.name + ": " + e.Message); return; }
			if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
		}

		static object Ref(GameObject obj, List<GameObject> roots, string path, Type ft)
		{
			var root = obj.transform.root.gameObject;
			GameObject target = path == "." || path == "" ? root : root.transform.Find(path)?.gameObject;
			if (target == null)
			{
				var parts = path.Split(new[] { '/' }, 2);
				var r = roots.FirstOrDefault(x => x.name == parts[0]);
				target = r == null ? null : parts.Length == 1 ? r : r.transform.Find(parts[1])?.gameObject;
			}
			if (target == null) throw new ArgumentException("no object at " + path);
			return ft == typeof(GameObject) ? target : (object)target.GetComponent(ft) ?? throw new ArgumentException(path + " has no " + ft.Name);
		}

		static object Value(Type ft, string value, GameObject owner, string name)
		{
			if (ft.IsArray || IsList(ft))
			{
				var et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
				int n = int.Parse(value, CultureInfo.InvariantCulture);
				var items = Enumerable.Range(0, n).Select(i => Blank(et, owner, name + i, 0) ?? (et.IsValueType ? Activator.CreateInstance(et) : null)).ToList();
				var list = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
				for (int i = 0; i < n; i++) if (ft.IsArray) ((Array)list).SetValue(items[i], i); else list.Add(items[i]);
				return list;
			}
			ft = Nullable.GetUnderlyingType(ft) ?? ft;
			if (ft == typeof(string)) return value;
			if (ft.IsEnum) return Enum.Parse(ft, value, true);
			if (ft == typeof(Sprite)) return Sprite.Blank(value);
			if (ft == typeof(Vector2) || ft == typeof(Vector3) || ft == typeof(Color))
			{
				var p = value.Trim('(', ')').Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).Concat(new[] { 0f, 0f, 1f }).ToArray();
				return ft == typeof(Vector2) ? new Vector2(p[0], p[1]) : ft == typeof(Vector3) ? new Vector3(p[0], p[1], p[2]) : (object)new Color(p[0], p[1], p[2], value.Split(',').Length > 3 ? p[3] : 1);
			}
			return Convert.ChangeType(value, ft, CultureInfo.InvariantCulture);
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		/// <summary>Fills the null serialized fields of g's scripts.</summary>
		static void Fill(GameObject g, int depth)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour && !(c.GetType().Namespace ?? "").StartsWith("UnityEngine")) FillObject(c, g, depth);
		}

		static void FillObject(object target, GameObject owner, int depth)
		{
			if (depth > 4) return;
			for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(All))
				{
					if (!Serialized(f) || f.GetValue(target) != null) continue;
					var v = Blank(f.FieldType, owner, f.Name, depth);
					if (v != null) f.SetValue(target, v);
				}
		}

		/// <summary>The blank value of a serialized field of type t, or null when the engine leaves it null.</summary>
		static object Blank(Type t, GameObject owner, string name, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (IsList(t)) return Activator.CreateInstance(t);
			if (typeof(Sprite).IsAssignableFrom(t)) return Sprite.Blank(name);
			if (typeof(Texture).IsAssignableFrom(t)) return new Texture2D(100, 100) { name = name };
			if (typeof(AudioClip).IsAssignableFrom(t)) return new AudioClip { name = name };
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				if (t.IsAbstract || t.IsGenericTypeDefinition || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
				var child = owner.transform.Find(name)?.gameObject ?? New(name, owner, owner.asset, owner.sceneHandle);
				if (t == typeof(GameObject)) return child;
				var c = child.GetComponent(t) ?? child.AddComponent(t);
				Fill(child, depth + 1);
				return c;
			}
			if (IsEvent(t)) return Activator.CreateInstance(t, true);
			if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var o = Activator.CreateInstance(t);
				FillObject(o, owner, depth + 1);
				return o;
			}
			return null;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Clear() => cache.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load(path, typeof(T)) };

		/// <summary>From the folder Resources next to the program: art is a blank placeholder named by its path;
		/// a prefab comes from path.prefab, a TextAsset from a file path.* (any extension); else null.</summary>
		public static Object Load(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			var key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out var hit)) return hit;
			Object o = null;
			if (typeof(Sprite).IsAssignableFrom(type)) o = Sprite.Blank(path);
			else if (typeof(Texture).IsAssignableFrom(type)) o = new Texture2D(100, 100) { name = path };
			else if (typeof(AudioClip).IsAssignableFrom(type)) o = new AudioClip { name = path };
			else
			{
				var files = Files(path);
				var prefab = files.FirstOrDefault(f => f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase));
				var other = files.FirstOrDefault(f => f != prefab);
				if (prefab != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
				{
					var go = Loader.Build(File.ReadAllText(prefab), true, 0).FirstOrDefault();
					if (go != null) go.name = Path.GetFileName(path);
					o = type == typeof(Object) || type == typeof(GameObject) ? go : go?.GetComponent(type);
				}
				else if (other != null && (type == typeof(Object) || type == typeof(TextAsset)))
					o = new TextAsset(File.ReadAllBytes(other)) { name = Path.GetFileName(path) };
				else if (other != null && typeof(ScriptableObject).IsAssignableFrom(type))
				{
					o = ScriptableObject.CreateInstance(type);
					o.name = Path.GetFileName(path);
					JsonUtility.FromJsonOverwrite(File.ReadAllText(other), o);
				}
			}
			return cache[key] = o;
		}

		// The files named path.<ext>, matching folder and file names without regard to case.
		static List<string> Files(string path)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			var parts = path.Split('/');
			foreach (var part in parts.Take(parts.Length - 1))
			{
				if (!Directory.Exists(dir)) return new List<string>();
				dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (dir == null) return new List<string>();
			}
			if (!Directory.Exists(dir)) return new List<string>();
			return Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)).OrderBy(f => f).ToList();
		}
	}
}
