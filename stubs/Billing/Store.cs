// Stand-in for the app store's in-app billing (the store purchase whose receipt, purchase data and
// signature, the client hands to the game server). No store is here, so every purchase ends
// unpaid; only test code sets Paid to see the paid path.
using System;

namespace Billing
{
    public static class Store
    {
        /// <summary>False: every purchase is declined as unpaid. Set by tests only.</summary>
        public static bool Paid;

        /// <summary>Buys productId: onPaid gets the purchase data and its signature, onFailed the reason.</summary>
        public static void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed)
        {
            if (Paid) onPaid("{\"productId\":\"" + productId + "\",\"purchaseState\":0}", "test-signature");
            else onFailed("unpaid");
        }
    }
}
