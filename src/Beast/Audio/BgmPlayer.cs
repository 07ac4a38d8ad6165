/*
 * Plays one looping music clip on a lazily added AudioSource. It remembers the last requested name
 * so that turning music back on resumes it.
 */
namespace Beast.Audio
{
	using UnityEngine;

	public class BgmPlayer : AudioPlayer
	{
		private string lastPlayFile;
		UnityEngine.AudioSource bgmAudioSource;
		/// <summary>
		/// Added on first use, starting at the current Volume.
		/// </summary>
		private AudioSource BgmAudioSource
		{
			get
			{
				if (this.bgmAudioSource == null)
				{
					this.bgmAudioSource = this.gameObject.AddComponent<AudioSource>();
					this.bgmAudioSource.volume = this.Volume;
				}
				return this.bgmAudioSource;
			}
		}


		public override void Play(string file)
		{
			// Recorded even when disabled or empty, so a later SetEnabled(true) starts the latest
			// request.
			this.lastPlayFile = file;
			if (this.IsEnabled && !string.IsNullOrEmpty(file))
			{
				this.BgmAudioSource.clip = this.GetAudioClip(file);
				this.BgmAudioSource.loop = true;
				this.BgmAudioSource.Play();
			}
		}

		public override void Stop()
		{
			this.BgmAudioSource.Stop();
		}

	

		protected override void SetVolume(float value)
		{
			this.BgmAudioSource.volume = value;
		}

		protected override void SetEnabled(bool value)
		{
			if (value)
			{
				if (!string.IsNullOrEmpty(this.lastPlayFile))
				{
					this.BgmAudioSource.clip = this.GetAudioClip(this.lastPlayFile);
					this.BgmAudioSource.Play();
				}
			}
			else
			{
				this.BgmAudioSource.Stop();
			}
		}
	}
}
