/*
 * The shard shop popup: a fixed row of ShardItemRender slots (the prefab sets how many), the
 * refresh button with its cost and countdown, and the player's coins and gems.
 */
using System;
using System.Collections.Generic;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Shop
{
	public class ShardShopView : PopupView
	{
		[SerializeField]
		private List<ShardItemRender> items;

		[SerializeField]
		private Button refreshBtn;

		[SerializeField]
		private Button closeBtn;

		[SerializeField]
		private Image costImage;

		[SerializeField]
		private Text costTxt;

		[SerializeField]
		private Text remainingTxt;

		[SerializeField]
		private Text coinTxt;

		[SerializeField]
		private Text gemTxt;

		public UnityEvent onRefresh;

		public Action<DataShardItemRender> onBuy;

		public Action<int> onShowDetail;

		protected override void Awake()
		{
			base.Awake();
			refreshBtn.onClick.AddListener(() => onRefresh.Invoke());
			closeBtn.onClick.AddListener(() => Hide());
			items.ForEach(x =>
			{
				x.onBuy = data => onBuy.TryCall(data);
				x.onShowDetail = id => onShowDetail.TryCall(id);
			});
		}

		public void SetProducts(List<DataShardItemRender> list)
		{
			for (int i = 0; i < items.Count; i++)
			{
				items[i].gameObject.SetActive(i < list.Count);
				if (i < list.Count) items[i].SetData(list[i]);
			}
		}

		public void SetCost(string image, int num)
		{
			costImage.LoadAsnyc(Res.Items(image));
			costTxt.text = "x" + num;
		}

		public void SetRemainingInfo(string info)
		{
			remainingTxt.text = info;
		}

		public void SetUserCoin(int num)
		{
			coinTxt.text = num.ToString();
		}

		public void SetUserGem(int num)
		{
			gemTxt.text = num.ToString();
		}
	}
}
