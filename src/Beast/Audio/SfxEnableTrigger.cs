/*
 * Plays its effect whenever enabled in play mode; when cancelable is set, disabling stops that
 * effect.
 */
namespace Beast.Audio
{
	using UnityEngine;

	public class SfxEnableTrigger : AudioTrigger
	{
		public bool cancelable;
		void OnEnable()
		{
			if(Application.isPlaying)
				AudioManager.Instance.Sfx.Play(this.file);
		}

		void OnDisable()
		{
			if(this.cancelable && Application.isPlaying)
				AudioManager.Instance.Sfx.Stop(this.file);
		}
	}
}
