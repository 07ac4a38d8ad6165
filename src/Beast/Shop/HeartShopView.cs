/*
 * The heart shop popup: one GemItemRender slot per TbShopHeart offer (hearts for a currency), the
 * prefab setting how many slots there are.
 */
using System;
using System.Collections.Generic;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Shop
{
	public class HeartShopView : PopupView
	{
		[SerializeField]
		private List<GemItemRender> items;

		[SerializeField]
		private Button closeBtn;

		public Action<int> onBuy;

		protected override void Awake()
		{
			base.Awake();
			closeBtn.onClick.AddListener(() => Hide());
			items.ForEach(x => x.onBuy = id => onBuy.TryCall(id));
		}

		public void SetProducts(List<DataGemItemRender> list)
		{
			for (int i = 0; i < items.Count; i++)
			{
				items[i].gameObject.SetActive(i < list.Count);
				if (i < list.Count) items[i].SetData(list[i]);
			}
		}
	}
}
