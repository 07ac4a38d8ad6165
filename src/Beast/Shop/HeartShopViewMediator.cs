using System.Collections.Generic;
using Beast.Common;
using Beast.Data;

namespace Beast.Shop
{
	public class HeartShopViewMediator : Beast.MVC.Mediator
	{
		[Inject]
		public HeartShopView view { get; set; }

		[Inject]
		public UserModel userModel { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			SetProducts();
			view.onBuy += BuyHeart;
			dispatcher.AddListener(GlobalEvent.UserUpdateShopHeart, SetProducts);
		}

		public override void OnRemove()
		{
			base.OnRemove();
			view.onBuy -= BuyHeart;
			dispatcher.RemoveListener(GlobalEvent.UserUpdateShopHeart, SetProducts);
		}

		void SetProducts()
		{
			var data = new List<DataGemItemRender>();
			CfgService._sheets.TbShopHeart.ForEach(x => data.Add(new DataGemItemRender
			{
				id = x.id,
				image = x.pictureNumber,
				num = x.commodityAmount,
				price = x.currencyAmount.ToString()
			}));
			view.SetProducts(data);
		}

		/// <summary>Times left today: the offer's buyTimes less the player's purchases of it.</summary>
		int Remaining(XlsShopHeart shop)
		{
			var bought = userModel.userShopHeart.Find(x => x.shopHeartId == shop.id);
			return shop.buyTimes - (bought == null ? 0 : bought.times);
		}

		void BuyHeart(int id)
		{
			var shop = CfgService._sheets.TbShopHeart.Find(x => x.id == id);
			if (Remaining(shop) <= 0)
			{
				dispatcher.Dispatch(GlobalEvent.Notification, "You can not buy anymore today!");
				return;
			}
			dispatcher.Dispatch(ShopEvent.BuyHeart, new DataBuyHeart { shopHeartId = id, costId = shop.currencyId, costNum = shop.currencyAmount });
		}
	}
}
