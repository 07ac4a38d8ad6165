/*
 * Forwards a purchase's price and package name to the SNS service for tracking.
 */
using Beast.Common;
using Beast.MVC;

namespace Beast.Shop
{
    public class DataPurchase
    {
        public float price;
        public string pkg;
    }

    public class TrackPurchaseCmd : Command
    {
        [Inject]
        public SNSService sns { get; set; }

        public override void Execute()
        {
            var v = evt.data as DataPurchase;
            // The currency is always reported as USD, whatever the price was.
            sns.TrackPurchase(v.price, v.pkg, "USD");
        }
    }
}
