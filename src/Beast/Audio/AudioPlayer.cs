/*
 * Base for the effect and music players. It keeps a volume and an on/off switch saved in
 * PlayerPrefs, and loads clips from Resources with an optional per-name cache. The property
 * setters save the new value and then call SetVolume or SetEnabled, so each subclass can apply the
 * change to its own AudioSources.
 */
namespace Beast.Audio
{
	using System.Collections.Generic;
	using UnityEngine;

	public abstract class AudioPlayer : MonoBehaviour
	{
		protected List<string> audioClipCacheFiles;
		protected string keyVolume;
		protected string keyEnabled;
		protected Dictionary<string, AudioClip> audioClipCache = new Dictionary<string, AudioClip>();
		[SerializeField]
		float volume = 1f;
		[SerializeField]
		[Tooltip("The toggle of the sfx player.")]
		bool isEnabled = true;
	
		protected abstract void SetVolume(float value);
		protected abstract void SetEnabled(bool value);

		public abstract void Stop();
		public abstract void Play(string file);

		protected AudioPlayer()
		{
		}

		protected void Awake()
		{
			// Keys include the concrete type's full name, so SfxPlayer and BgmPlayer save separate
			// settings.
			string fullName = this.GetType().FullName;
			this.keyEnabled = fullName + ".IsEnabled";
			this.keyVolume = fullName + ".Volume";
			// Saved values replace serialized ones; with nothing saved, volume keeps its Inspector
			// value and enabled falls back to true.
			this.volume = PlayerPrefs.GetFloat(this.keyVolume, this.volume);
			this.isEnabled = PlayerPrefs.GetInt(this.keyEnabled, 1) == 1;
		}

		public void SetCacheFiles(List<string> files)
		{
			this.audioClipCacheFiles = files;
		}
	
		public float Volume
		{
			get
			{
				return this.volume;
			}
			set
			{
				this.volume = value;
				// Clamped to 0..1, e.g. 1.5 is stored and applied as 1.
				if (this.volume < 0f)
				{
					this.volume = 0f;
				}
				else if (this.volume > 1f)
				{
					this.volume = 1f;
				}
				PlayerPrefs.SetFloat(this.keyVolume, this.volume);
				this.SetVolume(this.volume);
			}
		}
	
		public bool IsEnabled
		{
			get
			{
				return this.isEnabled;
			}
			set
			{
				this.isEnabled = value;
				PlayerPrefs.SetInt(this.keyEnabled, value ? 1 : 0);
				this.SetEnabled(value);
			}
		}

	
		/// <summary>
		/// Returns the cached clip when one is present and non-null. Otherwise it loads from
		/// Resources and stores the result only for names on the cache list, so other names are
		/// loaded on every call.
		/// </summary>
		protected AudioClip GetAudioClip(string file)
		{
			AudioClip audioClip = null;
			if (this.audioClipCache.ContainsKey(file))
			{
				audioClip = this.audioClipCache[file];
			}
			if (audioClip == null)
			{
				audioClip = Resources.Load<AudioClip>(file);
				if (IsCache(file) == true)
				{
					if (!this.audioClipCache.ContainsKey(file))
					{
						this.audioClipCache.Add(file, audioClip);
					}
					else
					{
						this.audioClipCache[file] = audioClip;
					}
				}

			}
			return audioClip;
		}

		protected bool IsCache(string file)
		{
			return audioClipCacheFiles != null ? audioClipCacheFiles.Contains(file) : false;
		}
	}
}
