// Stand-in for the Unity engine's SceneManagement: scenes come from a scene table that the host hands in
// (Engine.LoadScenes; format in Loader.cs). LoadScene completes at the start of the next frame, as in the
// engine: Single destroys what is not DontDestroyOnLoad; then OnLevelWasLoaded(buildIndex) is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal int handle;
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { var h = handle; return SceneManager.loaded.Any(s => s.handle == h); } }
		public bool IsValid() => handle != 0;
		public GameObject[] GetRootGameObjects() { var h = handle; return Engine.Roots.Where(g => g.sceneHandle == h).ToArray(); }
	}

	public static class SceneManager
	{
		static readonly List<KeyValuePair<string, string>> table = new List<KeyValuePair<string, string>>();
		internal static readonly List<Scene> loaded = new List<Scene>();
		static readonly Queue<(string, LoadSceneMode)> pending = new Queue<(string, LoadSceneMode)>();
		internal static int activeHandle = 1;
		static int nextHandle = 1;
		static SceneManager() => Clear();

		internal static void Clear()
		{
			table.Clear(); loaded.Clear(); pending.Clear();
			nextHandle = activeHandle = 1;
			loaded.Add(new Scene { handle = 1, name = "Untitled", buildIndex = -1 });
		}

		internal static void SetTable(string text)
		{
			table.Clear();
			StringBuilder cur = null;
			foreach (var raw in text.Split('\n'))
			{
				var t = raw.Trim();
				if (t.StartsWith("[") && t.EndsWith("]")) { cur = new StringBuilder(); table.Add(new KeyValuePair<string, string>(t.Substring(1, t.Length - 2).Trim(), null)); }
				else if (cur != null) { cur.Append(raw).Append('\n'); table[table.Count - 1] = new KeyValuePair<string, string>(table[table.Count - 1].Key, cur.ToString()); }
			}
		}

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (table.All(s => s.Key != sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the scene table"); return; }
			pending.Enqueue((sceneName, mode));
		}

		internal static void RunPending()
		{
			while (pending.Count > 0)
			{
				var (name, mode) = pending.Dequeue();
				int index = table.FindIndex(s => s.Key == name);
				bool first = loaded.All(s => s.buildIndex < 0);
				if (mode == LoadSceneMode.Single)
				{
					foreach (var g in Engine.Roots.Where(g => g.sceneHandle != Engine.DontDestroyHandle).ToArray()) Engine.DestroyNow(g);
					loaded.Clear();
				}
				var scene = new Scene { handle = ++nextHandle, name = name, buildIndex = index };
				loaded.Add(scene);
				if (mode == LoadSceneMode.Single) activeHandle = scene.handle;
				Loader.Build(table[index].Value ?? "", false, scene.handle);
				if (!first) Engine.Broadcast("OnLevelWasLoaded", index);
			}
		}

		public static Scene GetActiveScene() => loaded.FirstOrDefault(s => s.handle == activeHandle);
		public static Scene GetSceneByName(string name) => loaded.Any(s => s.name == name) ? loaded.First(s => s.name == name) : new Scene { buildIndex = -1 };

		public static bool UnloadScene(int sceneBuildIndex) => Unload(loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex && s.handle != 0));
		public static AsyncOperation UnloadSceneAsync(string sceneName) => Unload(loaded.FirstOrDefault(s => s.name == sceneName)) ? new AsyncOperation() : null;

		// The scene's objects go at the end of the frame (the caller may be one of them).
		static bool Unload(Scene s)
		{
			if (!s.IsValid() || !loaded.Contains(s)) return false;
			foreach (var g in Engine.Roots.Where(g => g.sceneHandle == s.handle).ToArray()) Object.Destroy(g);
			loaded.Remove(s);
			if (activeHandle == s.handle && loaded.Count > 0) activeHandle = loaded[0].handle;
			return true;
		}
	}
}
