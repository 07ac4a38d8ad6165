/*
 * Popup with OK and close buttons: OK invokes the mediator-set OnOk through TryCall, close only
 * hides, and SetMessage fills the text.
 */
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Beast.Common
{
	class TipView : PopupView
	{
		public Button okBtn;
		public Button closeBtn;

		public Text messageTxt;
		public Text titleTxt;

		public Action OnClose;
		public Action OnOk;
		protected override void Awake()
		{
			base.Awake();

			okBtn.onClick.AddListener(() =>
			{
				OnOk?.TryCall();
			});
			closeBtn.onClick.AddListener(() =>
			 {
				 Hide();
			 });
		}

		public void SetMessage(string message)
		{
			messageTxt.text = message;
		}

	
	}
}
