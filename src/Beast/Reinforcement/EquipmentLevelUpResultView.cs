/*
 * Popup showing an equipment item after a level-up, which hides itself DELAY seconds after each
 * time it is enabled. SetEquipment fills the icon, name, level, effect text and progress and hides
 * the max marker; SetMax can show the marker again afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.Unity.UI;
using System.Collections;
using Beast.Data;
using Beast.i18n;
using Beast.Common;

namespace Beast.Reinforcement
{
	public class EquipmentLevelUpResultView : PopupView
	{
		//=============================================
		// exposed fields
		//=============================================
		[SerializeField]
		private ProgressBar expPb;

		[SerializeField]
		private Text maxTxt;

		[SerializeField]
		private Text skillTxt;

		[SerializeField]
		private Image equipmentImage;

    [SerializeField]
    private Text nameTxt;

    [SerializeField]
    private Text levelTxt;

		private const float DELAY = 2f;

		/// <summary>
		/// Every enable starts a new timer, so reopening the popup restarts the two-second
		/// countdown.
		/// </summary>
		private void OnEnable()
		{
			StartCoroutine(DelayHide());
		}

		private IEnumerator DelayHide()
		{
			yield return new WaitForSeconds(DELAY);
			Hide(null, true);
		}

		public void SetEquipment(VoUserEquipment vo, string des)
		{
                
			// A null equipment leaves every field as it was, including the max marker.
			if (vo != null)
			{
      
				equipmentImage.sprite = Resources.Load<Sprite>(Res.Items(vo.icon));
        nameTxt.text = vo.name.i18n();
        levelTxt.text = "Lv " + vo.level;
				skillTxt.text = des.i18n();
				expPb.SetValue(vo.GetProgress(), 0f);

				SetMax(false);
			}
		}

		public void SetMax(bool value)
		{
			maxTxt.gameObject.SetActive(value);
		}
	}
}
