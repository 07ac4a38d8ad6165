/*
 * Shows a bundle offer with its price, one reward slot per bundled item, and a buy button that
 * reports the bundle id through onBuy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


using Beast.Common;
using Beast.Data;

namespace Beast.Shop
{
	public class DataPackageItemRender
	{
		public int id;
		public string name;
		public List<ShowItemData> packageItems;
		public string price;
	}

	public class PackageItemRender : MonoBehaviour
	{
		[SerializeField]
		private Text nameTxt;

		[SerializeField]
		private List<GameObject> items;

		[SerializeField]
		private Text priceTxt;

		[SerializeField]
		private Button buyBtn;

		public Action<int> onBuy;

		public void SetData(DataPackageItemRender data)
		{
			priceTxt.text = data.price;
			// All slots are hidden first so slots past the bundle's item count stay off; item i
			// fills slot i, so a three-item bundle lights slots 0 to 2.
			items.ForEach(x => {x.SetActive(false);});
			for(int i = 0; i < data.packageItems.Count; i ++)
			{
				items[i].SetActive(true);
				items[i].GetComponent<RewardRender>().SetData(data.packageItems[i]);
			}
			buyBtn.onClick.AddListener(() => {
				onBuy.TryCall(data.id);
			});
		}

		void OnDestroy()
		{
			buyBtn.onClick.RemoveAllListeners();
		}
	}
}
