// Stand-in for the Unity engine's services: Debug (to standard output), ILogger, Application, Screen,
// Input (set by the host), SystemInfo, PlayerPrefs (a JSON file in the working folder), JsonUtility
// (hands on to LitJson), WWW (hands on to System.Net.Http) and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using LitJson;

namespace UnityEngine
{
	public interface ILogger
	{
		bool logEnabled { get; set; }
		void Log(object message);
		void LogWarning(string tag, object message);
	}

	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;
		public void Log(object message) { if (logEnabled) Console.Out.WriteLine(message); }
		public void LogWarning(string tag, object message) { if (logEnabled) Console.Out.WriteLine("Warning: " + tag + ": " + message); }
	}

	public static class Debug
	{
		public static ILogger unityLogger { get; } = new Logger();
		public static ILogger logger => unityLogger;
		public static void Log(object message) => unityLogger.Log(message);
		public static void LogWarning(object message) { if (unityLogger.logEnabled) Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { if (unityLogger.logEnabled) Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { if (unityLogger.logEnabled) Console.Out.WriteLine("Exception: " + e); }
	}

	public static class Application
	{
		public static string version => "1.0.0";
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath => Directory.GetCurrentDirectory();
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	/// <summary>Pointer state that the host sets; the Down/Up edges last one frame.</summary>
	public static class Input
	{
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => down[button];
		public static bool GetMouseButtonUp(int button) => up[button];
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !held[button]) down[button] = true;
			if (!pressed && held[button]) up[button] = true;
			held[button] = pressed;
		}
		internal static void EndFrame() { Array.Clear(down, 0, 3); Array.Clear(up, 0, 3); }
		internal static void Clear() { EndFrame(); Array.Clear(held, 0, 3); mousePosition = Vector3.zero; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; } = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
	}

	public static class PlayerPrefs
	{
		static JsonData data;
		static string FilePath => Path.GetFullPath(Environment.GetEnvironmentVariable("BEAST_PLAYERPREFS") is string s && s.Length > 0 ? s : "PlayerPrefs.json");
		static JsonData Data
		{
			get
			{
				if (data != null) return data;
				try { data = File.Exists(FilePath) ? JsonMapper.ToObject(File.ReadAllText(FilePath)) : null; } catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
				if (data == null || !data.IsObject) { data = new JsonData(); data.SetJsonType(JsonType.Object); }
				return data;
			}
		}
		internal static void Reload() => data = null;
		static void Set(string key, JsonData v) { Data[key] = v; Save(); }
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { if (Data.ContainsKey(key)) { ((System.Collections.IDictionary)Data).Remove(key); Save(); } }
		public static void DeleteAll() { data = null; Data.Clear(); Save(); }
		public static void SetInt(string key, int value) => Set(key, new JsonData(value));
		public static void SetFloat(string key, float value) => Set(key, new JsonData((double)value));
		public static void SetString(string key, string value) => Set(key, new JsonData(value ?? ""));
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => HasKey(key) && Data[key].IsInt ? (int)Data[key] : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0);
		public static float GetFloat(string key, float defaultValue) => HasKey(key) && Data[key].IsDouble ? (float)(double)Data[key] : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => HasKey(key) && Data[key].IsString ? (string)Data[key] : defaultValue;
		public static void Save() => File.WriteAllText(FilePath, Data.ToJson());
	}

	public static class JsonUtility
	{
		/// <summary>Sets the public (and [SerializeField]) fields of target named in the JSON object.</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			var d = JsonMapper.ToObject(json);
			if (!d.IsObject) return;
			foreach (var key in d.Keys)
			{
				FieldInfo f = null;
				for (var t = objectToOverwrite.GetType(); f == null && t != null; t = t.BaseType)
					f = t.GetField(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f == null || !Loader.Serialized(f)) continue;
				var v = d[key];
				if (v == null) { if (!f.FieldType.IsValueType) f.SetValue(objectToOverwrite, null); continue; }
				object val;
				if (v.IsObject || v.IsArray) val = JsonMapper.ToObject(v.ToJson(), f.FieldType);
				else
				{
					object raw = v.IsString ? (string)v : v.IsBoolean ? (bool)v : v.IsInt ? (int)v : v.IsLong ? (long)v : (object)(double)v;
					var ft = Nullable.GetUnderlyingType(f.FieldType) ?? f.FieldType;
					val = ft.IsEnum ? Enum.ToObject(ft, raw) : Convert.ChangeType(raw, ft, System.Globalization.CultureInfo.InvariantCulture);
				}
				f.SetValue(objectToOverwrite, val);
			}
		}
	}

	public class WWWForm
	{
		/// <summary>The text fields in order (read by the HTTP stand-in).</summary>
		public readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		/// <summary>The binary fields in order.</summary>
		public readonly List<(string name, byte[] data, string fileName, string mimeType)> binaryFields = new List<(string, byte[], string, string)>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) => binaryFields.Add((fieldName, contents, fileName, mimeType));
		public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
		internal HttpContent ToContent()
		{
			if (binaryFields.Count == 0) return new FormUrlEncodedContent(fields);
			var m = new MultipartFormDataContent();
			foreach (var f in fields) m.Add(new StringContent(f.Value), f.Key);
			foreach (var b in binaryFields) m.Add(new ByteArrayContent(b.data), b.name, b.fileName ?? b.name);
			return m;
		}
	}

	/// <summary>A web request that runs in the background; yield it in a coroutine to wait for it.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] body = new byte[0];
		public string url { get; }
		public string error { get; private set; }
		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;
		public byte[] bytes => body;
		public string text => Encoding.UTF8.GetString(body);
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
		// The picture's pixels are not decoded here: a blank texture (PNG size read from its header when present).
		public Texture2D texture
		{
			get
			{
				bool png = body.Length > 24 && body[1] == 'P' && body[2] == 'N' && body[3] == 'G';
				return new Texture2D(png ? body[16] << 24 | body[17] << 16 | body[18] << 8 | body[19] : 8, png ? body[20] << 24 | body[21] << 16 | body[22] << 8 | body[23] : 8) { name = url };
			}
		}

		public WWW(string url) : this(url, (HttpContent)null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.ToContent(), null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData == null ? null : new ByteArrayContent(postData), headers) { }
		WWW(string url, HttpContent content, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					var req = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
					if (headers != null) foreach (var h in headers) if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
					var resp = await client.SendAsync(req);
					body = await resp.Content.ReadAsByteArrayAsync();
					foreach (var h in resp.Headers.Concat(resp.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
			});
		}
		public void Dispose() { }
	}
}
