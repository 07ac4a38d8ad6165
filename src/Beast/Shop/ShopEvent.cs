namespace Beast.Shop
{
    public enum ShopEvent
    {
        BuyGem,
        BuyHeart,
        BuyShard,
        RefreshShardShop,
        TrackPurchase,
    }
}
