/*
 * Serializable holder for a purchase data string and its signature.
 */
using UnityEngine;

namespace Beast.Shop
{
    [System.Serializable]
    public class PlayStoreRecipt
    {
        public string INAPP_PURCHASE_DATA;
        public string INAPP_DATA_SIGNATURE;
    }
}
