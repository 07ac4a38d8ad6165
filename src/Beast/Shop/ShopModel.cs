/*
 * The shops' requests. Hearts and shards are bought with the player's currencies (09001, 09006),
 * the shard offers refreshed for a price (09007); the guard merges the player's new state and
 * raises the update events. Gems cost real money: the store must answer paid first, and only then
 * is its receipt sent to the server (09003) for verification; an unpaid purchase ends in a
 * failure message.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using LitJson;
using UnityEngine;

namespace Beast.Shop
{
    public class ShopModel : HttpModel
    {
        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        public void BuyHeart(int shopHeartId)
        {
            WWWForm form = new WWWForm();
            form.Add("id", shopHeartId);
            http.Post("09001", form).Success(res => OnBought(res, "Heart purchase failed."));
        }

        public void BuyShard(DataShardItemRender data)
        {
            var shard = user.userShopShard.Find(x => x.place == data.place);
            if (shard == null) return;
            WWWForm form = new WWWForm();
            form.Add("id", shard.id);
            http.Post("09006", form).Success(res => OnBought(res, "Shard purchase failed."));
        }

        public void RefreshShardShop()
        {
            http.Post("09007").Success(res =>
            {
                if (!Success(res))
                    dispatcher.Dispatch(GlobalEvent.Notification, "Shard shop refresh failed.");
            });
        }

        /// <summary>shopId is the TbDiamondShopPlace id; its product is a TbDiamondCommodity.</summary>
        public void BuyGem(int shopId)
        {
            var place = CfgService._sheets.TbDiamondShopPlace.Find(x => x.id == shopId);
            var commodity = place == null ? null : CfgService._sheets.TbDiamondCommodity.Find(x => x.id == place.productId);
            if (commodity == null) return;
            var pkg = commodity.id.ToString();
            Billing.Store.Purchase(pkg, (data, signature) =>
            {
                WWWForm form = new WWWForm();
                form.Add("id", shopId);
                form.Add("receipt", JsonMapper.ToJson(new PlayStoreRecipt { INAPP_PURCHASE_DATA = data, INAPP_DATA_SIGNATURE = signature }));
                http.Post("09003", form).Success(res =>
                {
                    if (OnBought(res, "Gem purchase failed."))
                        dispatcher.Dispatch(ShopEvent.TrackPurchase, new DataPurchase { price = commodity.displayUsd, pkg = pkg });
                });
            }, reason =>
            {
                Debug.LogWarning("Gem purchase not paid: " + reason);
                dispatcher.Dispatch(GlobalEvent.Notification, "Payment failed.");
            });
        }

        bool OnBought(JsonData res, string failure)
        {
            if (!Success(res))
            {
                dispatcher.Dispatch(GlobalEvent.Notification, failure);
                return false;
            }
            var rewards = new List<VoUserItem>();
            foreach (JsonData w in res["display"]["awards"])
                rewards.Add(w.ToObject<VoUserItem>());
            globalModel.rewards = rewards;
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
            return true;
        }
    }
}
