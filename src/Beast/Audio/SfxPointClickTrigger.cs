/*
 * Plays its named effect on each pointer click delivered by the EventSystem, skipping an empty
 * name.
 */
namespace Beast.Audio
{
	using UnityEngine.EventSystems;

	public class SfxPointClickTrigger :AudioTrigger, IPointerClickHandler
	{
		public void OnPointerClick(PointerEventData eventData)
		{
			if (!string.IsNullOrEmpty(this.file))
			{
				AudioManager.Instance.Sfx.Play(this.file);
			}
		}
	}
}
