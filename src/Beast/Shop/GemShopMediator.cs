using System.Collections.Generic;
using System.Linq;
using Beast.Common;

namespace Beast.Shop
{
	public class GemShopMediator : Beast.MVC.Mediator
	{
		[Inject]
		public GemShopView view { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			SetProducts();
			view.onBuy += BuyGem;
		}

		public override void OnRemove()
		{
			base.OnRemove();
			view.onBuy -= BuyGem;
		}

		/// <summary>Each shop place offers the gems of its TbDiamondCommodity at its dollar price.</summary>
		void SetProducts()
		{
			var data = new List<DataGemItemRender>();
			CfgService._sheets.TbDiamondShopPlace.OrderBy(x => x.place).ToList().ForEach(x =>
			{
				var commodity = CfgService._sheets.TbDiamondCommodity.Find(c => c.id == x.productId);
				if (commodity != null)
					data.Add(new DataGemItemRender
					{
						id = x.id,
						image = commodity.displayImageId,
						num = commodity.amount,
						price = "$" + commodity.displayUsd.ToString("0.00")
					});
			});
			view.SetProducts(data);
		}

		void BuyGem(int shopId)
		{
			dispatcher.Dispatch(ShopEvent.BuyGem, shopId);
		}
	}
}
