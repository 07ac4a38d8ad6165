/*
 * Buys a shard item when the player's balance of its cost item covers costNum; otherwise it shows
 * a shortage notice.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;

namespace Beast.Shop
{

    public class BuyShardCmd : Command
    {
        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public ShopModel model { get; set; }

        public override void Execute()
        {
            var data = evt.data as DataShardItemRender;
            var prop = this.user.properties.ItemIdOf(data.costId);
            if (prop.amount >= data.costNum)
            {
                // The whole render data is handed to the model, not just an id.
                this.model.BuyShard(data);
            } else
            {
                var msg = data.costId == 2 ? "popup.diamond.lack.together".i18n() : "popup.gold.failure.together".i18n();
                dispatcher.Dispatch(GlobalEvent.Notification, msg);
            }
        }
    }
}
