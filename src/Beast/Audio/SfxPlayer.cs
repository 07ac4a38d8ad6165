/*
 * Plays overlapping sound effects, each on its own AudioSource. Play rents a pooled source or adds
 * a new one and tracks it as used. A coroutine then waits for playback to end and returns the
 * source, which is kept up to Capacity and destroyed beyond that. Volume and the on/off switch
 * touch only sources in use.
 */
namespace Beast.Audio
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class SfxPlayer : AudioPlayer
	{
		[SerializeField]
		[Tooltip("Capacity of audiosource caches")]
		private int capacity = 5;
		private List<AudioSource> usedAudioSources = new List<AudioSource>();
		private Stack<AudioSource> unusedAudioSources = new Stack<AudioSource>();

		public int Capacity
		{
			get { return this.capacity; }
			set { this.capacity = value; }
		}

		protected override void SetEnabled(bool value)
		{
			if (!value)
			{
				foreach (var audioSource in this.usedAudioSources)
				{
					audioSource.Stop();
				}
			}
		}



		protected override void SetVolume(float value)
		{
			foreach (var audioSource in this.usedAudioSources)
			{
				audioSource.volume = value;
			}
		}

	

		public override void Play(string file)
		{
			if (IsEnabled && !string.IsNullOrEmpty(file))
			{
				this.Play(file, false);
			}
		}


		/// <summary>
		/// Unlike the one-argument overload, this does not reject an empty or null name.
		/// </summary>
		public void Play(string file, bool loop)
		{
			if (this.IsEnabled)
			{
                
				AudioSource audioSource = this.RentAudioSource();
				this.usedAudioSources.Add(audioSource);

				audioSource.clip = this.GetAudioClip(file);
				audioSource.loop = loop;
				audioSource.volume = this.Volume;
				audioSource.playOnAwake = true;
				audioSource.Play();
				// A looping source never stops by itself, so it returns to the pool only after
				// Stop or Stop(file).
				this.StartCoroutine(this.Play(audioSource)); // 播放
			}
		}


		public override void Stop()
		{
			foreach (var audioSource in this.usedAudioSources)
			{
				audioSource.Stop();
			}
		}

		public void Stop(string file)
		{ 
			foreach (var audioSource in this.usedAudioSources)
			{
				// Compares clip.name, the loaded asset's own name, with file.
				if(audioSource.isPlaying && audioSource.clip != null && audioSource.clip.name == file)
				{
					audioSource.Stop();
				}
			}
		}

		private IEnumerator Play(AudioSource audioSource)
		{

			yield return new WaitUntil(() => audioSource.isPlaying == false);
			this.ReturnAudioSource(audioSource);
		}

		protected AudioSource RentAudioSource()
		{
			return this.unusedAudioSources.Count > 0 ? this.unusedAudioSources.Pop() : this.gameObject.AddComponent<AudioSource>();
		}

		protected void ReturnAudioSource(AudioSource audioSource)
		{
			this.usedAudioSources.Remove(audioSource);
			// E.g. with capacity 5 and five idle sources, a sixth returned source is destroyed
			// instead of kept.
			if (this.unusedAudioSources.Count < this.capacity)
			{
				this.unusedAudioSources.Push(audioSource);
				audioSource.clip = null;
			}
			else
			{
				Destroy(audioSource);
			}
		}

		/// <summary>
		/// Unloads the audio data of every cached clip when the player is destroyed.
		/// </summary>
		void OnDestroy()//加载资源会占用很多内存
		{
			foreach (var clip in this.audioClipCache.Values)
			{
				clip.UnloadAudioData();
			}
			this.audioClipCache.Clear();
		}
	}
}
