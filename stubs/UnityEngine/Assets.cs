// Stand-in for the Unity engine's assets and plain components: Sprite, Texture(2D), AudioClip, TextAsset
// (art is a blank placeholder named by its path), AudioSource, Animator, Animation, ParticleSystem,
// SpriteRenderer, BoxCollider2D, Canvas (a marker) and Camera, with only the members the game uses.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// A black RGB picture of the texture's size: no pixels are rendered here.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			BE(ihdr, 0, width); BE(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var buf = new byte[12 + data.Length];
			BE(buf, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
			data.CopyTo(buf, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= buf[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			BE(buf, 8 + data.Length, (int)~crc);
			s.Write(buf, 0, buf.Length);
		}
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
		internal static Sprite Blank(string name) => new Sprite { name = name, rect = new Rect(0, 0, 100, 100), texture = new Texture2D(100, 100) { name = name } };
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public bool UnloadAudioData() => true;
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { this.bytes = bytes; text = Encoding.UTF8.GetString(bytes); }
		public string text { get; } = "";
		public byte[] bytes { get; } = new byte[0];
		public override string ToString() => text;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, playOnAwake = true, mute;
		bool playing;
		float startTime;
		int startFrame;
		// Playing lasts the clip's length (placeholders: until the next frame), or for ever when looping.
		public bool isPlaying => playing && (loop || Time.frameCount == startFrame || Time.time < startTime + (clip ? clip.length : 0));
		public void Play() { playing = true; startTime = Time.time; startFrame = Time.frameCount; }
		public void Stop() => playing = false;
		public void Pause() => playing = false;
	}

	public class Animator : Behaviour
	{
		public string currentState { get; private set; }
		public void Play(string stateName) => currentState = stateName;
	}

	public class Animation : Behaviour { }

	public class ParticleSystem : Component
	{
		bool playing;
		float startTime;
		public float duration = 1;
		public bool isPlaying => playing && Time.time < startTime + duration;
		public void Play() => Play(true);
		public void Play(bool withChildren)
		{
			playing = true; startTime = Time.time;
			if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.Play(false);
		}
		public void Stop() => Stop(true);
		public void Stop(bool withChildren)
		{
			playing = false;
			if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.Stop(false);
		}
	}

	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Canvas : Behaviour { }

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one, offset; }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => FindObjectOfType<Camera>();
		// Orthographic: the screen centre is the camera's position, the screen height 2 * orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = 2 * orthographicSize / Math.Max(1, Screen.height);
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float k = 2 * orthographicSize / Math.Max(1, Screen.height);
			var c = transform.position;
			return new Vector3((p.x - c.x) / k + Screen.width / 2f, (p.y - c.y) / k + Screen.height / 2f, p.z);
		}
	}
}
