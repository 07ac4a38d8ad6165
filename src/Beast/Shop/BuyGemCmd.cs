/*
 * Buys gems through the shop model, using the shop id carried as the event's int data.
 */
using Beast.Common;
using Beast.MVC;
namespace Beast.Shop
{
    public class BuyGemCmd : Command
    {
        [Inject]
        public ShopModel model { get; set; }

        public override void Execute()
        {
            var shopId = (int)(this.evt.data);
            model.BuyGem(shopId);
        }
    }

}
