// Stand-in for the app store's in-app billing (the store purchase whose receipt, purchase data and
// signature, the client hands to the game server). No store is here, so every purchase ends
// unpaid; a test may put its own store in its place to see the paid path.
using System;

namespace Billing
{
    public interface IStore
    {
        /// <summary>Buys productId: onPaid gets the purchase data and its signature, onFailed the reason.</summary>
        void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed);
    }

    public static class Store
    {
        /// <summary>The store in use: this stand-in's, which declines every purchase as unpaid.</summary>
        public static IStore Current = new Unpaid();

        public static void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed)
        {
            Current.Purchase(productId, onPaid, onFailed);
        }

        class Unpaid : IStore
        {
            public void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed) { onFailed("unpaid"); }
        }
    }
}
