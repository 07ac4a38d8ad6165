/*
 * Connects the shard shop view to user data and config tables. On register it fills products,
 * refresh cost, countdown and currency, then refills each part when its user update event arrives.
 * View actions become dispatched events for buying, paying to refresh, or opening the shard detail
 * popup. A one-second repeating timer drives the refresh countdown and requests a shop sync once
 * the refresh time has expired.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.Common;
using Beast.Data;
using Beast.Utils;

namespace Beast.Shop
{
	public class ShardShopViewMediator : Beast.MVC.Mediator
	{
		[Inject]
		public ShardShopView view{ get; set; }

		[Inject]
		public Beast.Reinforcement.ShardModel shardModel {
			get;
			set;
		}

		[Inject]
		public UserModel userModel { get; set; }

		[Inject]
		public GlobalModel globalModel { get; set; }

		/// <summary>
		/// Rebuilt by each SetRemainingInfo call and sent unchanged when the player asks for a paid
		/// refresh.
		/// </summary>
		private DataRefreshShardShop dataRefreshShardShop;

		private int tid;

		public override void OnRegister()
		{
			base.OnRegister();
		
			InitView();

			view.onRefresh.AddListener(RefreshShardShop);
			view.onShowDetail += ShowDetail;

			dispatcher.AddListener(GlobalEvent.UserUpateProperties, SetProperties);
			dispatcher.AddListener(GlobalEvent.UserUpdateShopShard, SetProducts);
			dispatcher.AddListener(GlobalEvent.UserUpdateShardRefresh, SetRemainingInfo);

			view.onBuy += BuyShard;
		}

		public override void OnRemove()
		{
			base.OnRemove();

			view.onBuy -= BuyShard;
			view.onShowDetail -= ShowDetail;

			dispatcher.RemoveListener(GlobalEvent.UserUpateProperties, SetProperties);
			dispatcher.RemoveListener(GlobalEvent.UserUpdateShopShard, SetProducts);
			dispatcher.RemoveListener(GlobalEvent.UserUpdateShardRefresh, SetRemainingInfo);
		}

		public void InitView()
		{
			SetProducts();
			SetRemainingInfo();
            SetProperties();
		}

        void SetProperties()
        {
            view.SetUserCoin(userModel.coin.amount);
            view.SetUserGem(userModel.gem.amount);
        }

		void SetProducts()
		{
			List<DataShardItemRender> data = new List<DataShardItemRender>();
			userModel.userShopShard.ForEach(x =>{
				DataShardItemRender d = new DataShardItemRender();
				// Each user slot is joined to config rows by place and by item id; hero icon and
				// star are set only when both the shard row and its target hero exist.
				var shop = CfgService._sheets.TbShopShard.Find(s => s.place == x.place);
				var com = CfgService._sheets.TbCommodityShard.Find(c => c.id == x.itemId);
				var shard = CfgService._sheets.TbShard.Of(x.itemId);
				if(shard != null){
					var hero = CfgService._sheets.TbHero.Of(shard.dstId);
					if(hero != null){
						d.heroImage = hero.iconNumber;
						d.star = hero.heroStarId;
					}
				}
				d.shardItemId = x.itemId;
				// Remaining stock is the configured amount minus purchases so far, e.g. 5 stocked
				// and 2 bought leaves 3.
				d.shardNum = shop.shardNumber - x.times;
				d.costId = shop.currencyId;
				d.costImage = CfgService._sheets.TbCurrency.Of(shop.currencyId).pictureNumber;
				d.place = shop.place;
				d.costNum = shop.currencyNumber;
				data.Add(d);
			});
			view.SetProducts(data);
		}

		void SetRemainingInfo()
		{
			// The next refresh is priced by the row for times + 1, so after 2 refreshes the
			// third-refresh row applies; past the end of the table, the last row is reused.
			var cost = CfgService._sheets.TbShopShardRefresh.Find(x => x.refreshNumber == userModel.userShopShardRefresh.times + 1);
			if(cost == null)
			{
				cost = CfgService._sheets.TbShopShardRefresh.Last();
			}
			view.SetCost(CfgService._sheets.TbCurrency.Of(cost.refreshPriceId).pictureNumber, cost.refreshPriceNumber);
			UnityEngine.Debug.Log("refreshAt" + userModel.userShopShardRefresh.refreshAt);
			UnityEngine.Debug.Log("offset" + userModel.userShopShardRefresh.refreshAt.Offset());
			// The formatted remaining time is cut to its first eight characters, the width of a
			// 00:00:00 display.
			view.SetRemainingInfo(string.Format("{0}",userModel.userShopShardRefresh.refreshAt.Offset()).Substring(0, 8));
			RefreshCD();
			dataRefreshShardShop = new DataRefreshShardShop();
			dataRefreshShardShop.costId = cost.refreshPriceId;
			dataRefreshShardShop.costNum = cost.refreshPriceNumber;
		}

		void BuyShard(DataShardItemRender data)
		{
			// Only an exact zero stops the purchase here with a notice; every other count is
			// dispatched as ShopEvent.BuyShard.
			if(data.shardNum == 0)
			{
				dispatcher.Dispatch(GlobalEvent.Notification, "You can not buy anymore before the next refresh!");
				return;
			}
			dispatcher.Dispatch(ShopEvent.BuyShard, data);
		}

		void RefreshShardShop()
		{
			dispatcher.Dispatch(ShopEvent.RefreshShardShop, dataRefreshShardShop);
		}

		void ShowDetail(int shardItemId)
		{
			shardModel.SelectedShardItemId = shardItemId;
			globalModel.IsFromShardShop = true;
			dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/ShardDetailView");
		}

		void RefreshCD()
		{
			// Removing the old timer first keeps repeated SetRemainingInfo calls from stacking
			// tickers under the same fixed id.
			TimerManager.Remove(tid);
			tid = Config.TimerID.SHOP;
			TimerManager.Register(tid, 1, () => {
				if(userModel.userShopShardRefresh.refreshAt.Offset().TotalSeconds >= 1)
				{
					view.SetRemainingInfo(string.Format("{0}", userModel.userShopShardRefresh.refreshAt.Offset()).Substring(0, 8));
				}else
				{
					view.SetRemainingInfo("00:00:00");
				}
				// Once the refresh time has expired, the shop is resynced and this ticker stops;
				// only a later SetRemainingInfo call starts a new one.
				if(userModel.userShopShardRefresh.refreshAt.Expired())
				{
					globalModel.SynShardShop();
					TimerManager.Remove(tid);
				}
			}, int.MaxValue);
		}

		void OnDestroy()
		{
			TimerManager.Remove(tid);
		}
	}
}
