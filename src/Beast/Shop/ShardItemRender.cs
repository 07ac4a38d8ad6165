/*
 * Renders one hero-shard slot in the shop: hero icon, star image, remaining stock, cost, and a
 * background picked by star. Buy hands the whole data object to onBuy, while the detail button
 * passes only the shard item id to onShowDetail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Beast.Common;

namespace Beast.Shop
{
	public class DataShardItemRender
	{
		public int place;
		public string heroImage;
		public int star;
		public int shardNum;
		public int costId;
		public string costImage;
		public int costNum;
		public int shardItemId;
	}

	public class ShardItemRender : MonoBehaviour
	{
		[SerializeField]
		private Image starImage;

		[SerializeField]
		private Image cardBg;

		[SerializeField]
		private Image heroImage;

		[SerializeField]
		private Text shardNumTxt;

		[SerializeField]
		private Image costImage;

		[SerializeField]
		private Text costTxt;

		[SerializeField]
		private Button buyBtn;

		[SerializeField]
		private Button showDetailBtn;

        [SerializeField]
        private GameObject soldout;

		[SerializeField]
		private List<GameObject> bgs;

		public Action<DataShardItemRender> onBuy;

		public Action<int> onShowDetail;

		public void SetData(DataShardItemRender data)
		{
			buyBtn.onClick.RemoveAllListeners();
			showDetailBtn.onClick.RemoveAllListeners();
			heroImage.LoadAsnyc(Res.Items(data.heroImage));
			starImage.LoadAsnyc(Res.Stars(data.star));
			shardNumTxt.text = data.shardNum.ToString();
            // A stock of zero or less shows the sold-out mark and hides the buy button.
            soldout.SetActive(data.shardNum <= 0);
            buyBtn.gameObject.SetActive(data.shardNum > 0);
			costImage.LoadAsnyc(Res.Items(data.costImage));
			// The card background comes from the first evolution-background row with a matching
			// star; with no match the previous image stays.
			var bg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.star == data.star);
			if(bg != null){
				cardBg.LoadAsnyc(Res.Items(bg.iconNumber));
			}
            costTxt.text = "x" + data.costNum;
			buyBtn.onClick.AddListener(() => {
				onBuy.TryCall(data);
			});
			showDetailBtn.onClick.AddListener(() => {
				onShowDetail.TryCall(data.shardItemId);
			});
			bgs.ForEach(x => {
				x.SetActive(false);
			});
			// The background index is star minus three, clamped at zero: 5 stars picks bgs[2], and
			// 1 to 3 stars all pick bgs[0].
			bgs[Math.Max(0, data.star - 3)].SetActive(true);
		}

		void OnDestroy()
		{
			buyBtn.onClick.RemoveAllListeners();
			showDetailBtn.onClick.RemoveAllListeners();
		}
	}
}
