/*
 * Refreshes the shard shop only when the player's balance of the cost item reaches costNum;
 * otherwise it dispatches a notification.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;

namespace Beast.Shop
{
    /// <summary>
    /// Payload naming the item spent on a refresh and how many are needed.
    /// </summary>
    public class DataRefreshShardShop
    {
        public int costId;
        public int costNum;
    }

    public class RefreshShardShopCmd : Command
    {
        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public ShopModel shopModel { get; set; }

        public override void Execute()
        {
            var data = evt.data as DataRefreshShardShop;
            var prop = this.user.properties.ItemIdOf(data.costId);
            if (prop.amount >= data.costNum)
            {
                // The cost figures serve only this check, since the model call takes no arguments.
                this.shopModel.RefreshShardShop();
            }
            else
            {
                var msg = data.costId == 2 ? "popup.diamond.lack.together".i18n() : "popup.gold.failure.together".i18n();
                dispatcher.Dispatch(GlobalEvent.Notification, msg);
            }
        }
    }
}
