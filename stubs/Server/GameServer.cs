// Stand-in for the game's server (not rebuilt): an HTTP server on 127.0.0.1 that answers the protocol
// codes the client posts (POST {base}/{version}/action/{code}, form fields) with the envelope
// {"code":..,"user":{..},"display":{..}}. It keeps each player's state in memory, keyed by token, and
// computes every answer from the request and the config tables in Configs/ (the client's own files).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace BeastServer
{
	/// <summary>A refused request: its code goes back in the envelope.</summary>
	public class Fail : Exception
	{
		public readonly int Code;
		public Fail(int code, string why) : base(why) { Code = code; }
	}

	/// <summary>One request being answered: the form, the player, and the envelope being built.</summary>
	public class Ctx
	{
		public NameValueCollection Form;
		public Player P;
		public JsonObject User = new JsonObject();
		public JsonObject Display = new JsonObject();

		public string Str(string key)
		{
			var v = Form[key];
			if (string.IsNullOrEmpty(v)) throw new Fail(2, "missing field " + key);
			return v;
		}
		public int Int(string key)
		{
			int n;
			if (!int.TryParse(Str(key), out n)) throw new Fail(2, "bad field " + key);
			return n;
		}
		public int Opt(string key, int def)
		{
			int n;
			return int.TryParse(Form[key], out n) ? n : def;
		}
		public List<int> Ints(string key)
		{
			return Str(key).Split(',').Where(x => x.Length > 0).Select(x => { int n; if (!int.TryParse(x, out n)) throw new Fail(2, "bad field " + key); return n; }).ToList();
		}
	}

	public partial class GameServer
	{
		public const string DATE = "yyyy-MM-dd HH:mm:ss";
		/// <summary>Codes answered without a logged-in player.</summary>
		private static readonly string[] OPEN = { "01000", "01001", "01002", "01004" };
		public int Port { get; private set; }
		public JsonObject Cfg { get; private set; }
		/// <summary>The tutorials (TbTutorial kids) that new players start with done: none, as a new player.</summary>
		public readonly List<int> NewPlayerTutorials = new List<int>();

		private HttpListener listener;
		private Thread thread;
		private readonly object gate = new object();
		private readonly Dictionary<string, Func<Ctx, int>> handlers = new Dictionary<string, Func<Ctx, int>>();
		private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		private int nextUid = 1;

		/// <summary>Binds http://127.0.0.1:port/ and answers on a background thread; the tables come from configDir (default: Configs/ next to the program).</summary>
		public static GameServer Start(int port, string configDir = null)
		{
			var s = new GameServer();
			s.Port = port;
			var dir = configDir ?? Path.Combine(AppContext.BaseDirectory, "Configs");
			s.Cfg = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "XlsConf.json"))).AsObject();
			s.Register();
			s.FriendRobot();
			s.listener = new HttpListener();
			s.listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			s.listener.Start();
			s.thread = new Thread(s.Loop) { IsBackground = true, Name = "BeastServer" };
			s.thread.Start();
			return s;
		}

		public void Stop()
		{
			try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
		}

		private void Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext hc;
				try { hc = listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				catch (InvalidOperationException) { return; }
				try { Answer(hc); }
				catch (Exception e) { Console.Error.WriteLine(e); }
			}
		}

		private void Answer(HttpListenerContext hc)
		{
			string body;
			using (var r = new StreamReader(hc.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
			var form = System.Web.HttpUtility.ParseQueryString(body);
			var code = hc.Request.Url.Segments.Last().Trim('/');
			var cookie = hc.Request.Cookies["token"];
			string json, token = null;
			lock (gate)
			{
				json = Handle(code, form, cookie == null ? null : cookie.Value, out token);
			}
			if (token != null) hc.Response.AppendCookie(new Cookie("token", token, "/"));
			var bytes = Encoding.UTF8.GetBytes(json);
			hc.Response.ContentType = "application/json";
			hc.Response.ContentLength64 = bytes.Length;
			hc.Response.OutputStream.Write(bytes, 0, bytes.Length);
			hc.Response.Close();
		}

		/// <summary>Answers one protocol code; token returns the session token to keep as a cookie after a login.</summary>
		public string Handle(string code, NameValueCollection form, string cookieToken, out string token)
		{
			var c = new Ctx { Form = form };
			int rc;
			JsonObject snapshot = null;
			token = null;
			try
			{
				Func<Ctx, int> h;
				if (!handlers.TryGetValue(code, out h)) throw new Fail(404, "unknown code " + code);
				if (Array.IndexOf(OPEN, code) < 0)
				{
					c.P = Find(form["token"]) ?? Find(cookieToken);
					if (c.P == null) throw new Fail(22, "not logged in");
				}
				snapshot = c.P == null ? null : c.P.U.DeepClone().AsObject();
				rc = h(c);
				if (c.P != null && (code == "01001" || code == "01002")) token = c.P.Token;
			}
			catch (Fail f)
			{
				Console.WriteLine("{0}: {1} ({2})", code, f.Message, f.Code);
				rc = f.Code;
				if (snapshot != null) c.P.U = snapshot;
				c.User = new JsonObject();
				c.Display = new JsonObject();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("{0}: {1}", code, e);
				rc = 500;
				if (snapshot != null) c.P.U = snapshot;
				c.User = new JsonObject();
				c.Display = new JsonObject();
			}
			var env = new JsonObject { ["code"] = rc, ["user"] = c.User, ["display"] = c.Display };
			return env.ToJsonString();
		}

		public Player Find(string token)
		{
			Player p;
			return token != null && players.TryGetValue(token, out p) ? p : null;
		}

		private void On(string code, Func<Ctx, int> h) { handlers[code] = h; }

		private void Register()
		{
			RegisterAccount();
			RegisterHome();
			RegisterWorld();
			RegisterArena();
			RegisterHeroes();
			RegisterSocial();
		}

		// ---- config tables ----
		public IEnumerable<JsonObject> Tb(string name)
		{
			var a = Cfg[name] as JsonArray;
			return a == null ? Enumerable.Empty<JsonObject>() : a.Select(x => x.AsObject());
		}
		public JsonObject Row(string name, string key, int value)
		{
			return Tb(name).FirstOrDefault(x => I(x, key) == value);
		}
		public int Conf(string key, int def)
		{
			var r = Tb("TbConfig").FirstOrDefault(x => (string)x["key"] == key);
			return r == null ? def : I(r, "value");
		}

		// ---- json helpers ----
		public static int I(JsonNode o, string key)
		{
			var v = o[key];
			return v == null ? 0 : (int)v;
		}
		public static string Now(int addSeconds = 0)
		{
			return DateTime.UtcNow.AddSeconds(addSeconds).ToString(DATE, CultureInfo.InvariantCulture);
		}
		public static DateTime Date(JsonNode o, string key)
		{
			DateTime d;
			var s = o[key] == null ? null : (string)o[key];
			return s != null && DateTime.TryParseExact(s, DATE, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out d) ? d : DateTime.MinValue;
		}
		public static int SecondsLeft(JsonNode o, string key)
		{
			return Math.Max(0, (int)Math.Ceiling((Date(o, key) - DateTime.UtcNow).TotalSeconds));
		}
	}
}
