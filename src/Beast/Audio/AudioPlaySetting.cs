/*
 * An asset listing the clip names to keep cached, plus the sound-effect pool size.
 */
namespace Beast.Audio
{
	using System.Collections.Generic;
	using UnityEngine;

	[System.Serializable]
	public class AudioPlaySetting:ScriptableObject
	{
		public List<string> clipCacheList;
		public int sfxPoolCapacity = 5;
	}
}
