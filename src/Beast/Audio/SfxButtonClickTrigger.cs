/*
 * Plays its sound effect on each click of a Button on this object.
 */
namespace Beast.Audio
{
	using UnityEngine;
	using UnityEngine.UI;

	public class SfxButtonClickTrigger : AudioTrigger
	{
		void Start()
		{
			// Without a Button, nothing is hooked up.
			if(GetComponent<Button>() != null)//按钮手动添加
			{
				GetComponent<Button>().onClick.AddListener(OnClick);
			}
		}

		void OnClick()
		{//按钮的音效是不能被停止的
			AudioManager.Instance.Sfx.Play(this.file);
		}
	}
}
