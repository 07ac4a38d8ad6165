/*
 * Serves as the single audio entry point. On Awake it finds or adds an SfxPlayer and a BgmPlayer
 * on its own GameObject, passes them the cache list and pool size from an AudioPlaySetting, and
 * keeps itself across scene loads.
 */
namespace Beast.Audio
{
	using Beast.Unity;
	using UnityEngine;

	public class AudioManager : MonoSingleton<AudioManager>
	{
		[SerializeField]
		private AudioPlaySetting setting;

		public SfxPlayer Sfx { get; private set; }
		public BgmPlayer Bgm { get; private set; }


		private void Awake()
		{
			this.Sfx = this.GetComponent<SfxPlayer>() ?? this.gameObject.AddComponent<SfxPlayer>();
			this.Bgm = this.GetComponent<BgmPlayer>() ?? this.gameObject.AddComponent<BgmPlayer>();
			// An Inspector-assigned setting is used first; otherwise an asset named after the type
			// is loaded from Resources.
			this.setting = this.setting??Resources.Load<AudioPlaySetting>(typeof(AudioPlaySetting).Name);
			if(this.setting != null)
			{

				this.Sfx.SetCacheFiles(this.setting.clipCacheList);
				this.Sfx.Capacity = this.setting.sfxPoolCapacity;
				this.Bgm.SetCacheFiles(this.setting.clipCacheList);
			}
			// Only the first AudioManager to wake claims the instance.
			if (_instance == null)
			{
				_instance = this;
				DontDestroyOnLoad(this);
			}
		}
	}
}
