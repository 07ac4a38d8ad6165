/*
 * Starts its named music track on Start, in play mode only.
 */
namespace Beast.Audio
{
	using Beast.Unity;

	using UnityEngine;

	public class BgmTrigger : AudioTrigger
	{
		void Start()
		{
			if (Application.isPlaying)
			{
				AudioManager.Instance.Bgm.Play(this.file);
			}
		}
	}
	
}
