using System;
using System.IO;
using Beast.Common;
using Beast.Reinforcement;
using Beast.Shop;
using BeastServer;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;
using static Beast.Tests.Game;

namespace Beast.Tests
{
    // The shops (hearts, gems, shards) as the player uses them from the home screen, and their rules.
    [Collection("Engine")]
    public class ShopTests
    {
        const string Bar = "Root/Canvas/HomeCommonView/", Incubator = Bar + "SubPageView/IncubatorView/";
        const string Hearts = "Root/Canvas/HeartShopView/", Gems = "Root/Canvas/GemShopView/", Shards = "Root/Canvas/ShardShopView/";
        const string Note = "Root/Canvas/GlobalNotificationPopup/txtContent", Reward = "Root/Canvas/RewardView/";

        static Game Home() { return new Game().PlayToHome(); }

        static int Amount(Game game, int itemId) { return game.Me().Amount(itemId); }

        /// <summary>A store that answers paid: the paid path exists for tests only.</summary>
        class PaidStore : Billing.IStore
        {
            public void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed) { onPaid("{\"productId\":\"" + productId + "\"}", "sig"); }
        }

        [Fact]
        public void HeartsAreBoughtWithGems()
        {
            using (var game = Home())
            {
                game.Tap(Bar + "heartBtn");
                game.See(Hearts + "items1/priceTxt", "20");
                game.Tap(Hearts + "items0/buyBtn");
                game.See(Reward + "rewardItems0/amount", "x1");
                game.See(Bar + "heartNum", "6");
                game.See(Bar + "gemNum", "95");
            }
        }

        [Fact]
        public void HeartsWithoutEnoughGemsGiveTheMessageAndNoRequest()
        {
            using (var game = Home())
            {
                Get<UserModel>().properties.Find(x => x.itemId == 2).amount = 4;
                game.Tap(Bar + "heartBtn");
                game.Tap(Hearts + "items0/buyBtn");
                game.See(Note, "Not enough gems!");
                Assert.Equal(100, Amount(game, 2));
            }
        }

        [Fact]
        public void AHeartOfferBoughtOutForTodayIsRefusedByTheClient()
        {
            using (var game = Home())
            {
                Get<UserModel>().userShopHeart.Find(x => x.shopHeartId == 2).times = 2;
                game.Tap(Bar + "heartBtn");
                game.Tap(Hearts + "items1/buyBtn");
                game.See(Note, "You can not buy anymore today!");
                Assert.Equal(100, Amount(game, 2));
            }
        }

        [Fact]
        public void TheGemShopListsItsOffersAndAnUnpaidPurchaseFails()
        {
            using (var game = Home())
            {
                game.Tap(Incubator + "gemShopBtn");
                game.See(Gems + "items1/numTxt", "x330");
                Assert.Equal("$4.99", game.Text(Gems + "items1/priceTxt"));
                game.Tap(Gems + "items1/buyBtn");
                game.See(Note, "Payment failed.");
                Assert.Equal(100, Amount(game, 2));
            }
        }

        [Fact]
        public void APaidGemPurchaseSendsItsReceiptWhichTheServerCannotVerify()
        {
            var tracked = new StringWriter();
            var console = Console.Out;
            var store = Billing.Store.Current;
            using (var game = Home())
                try
                {
                    Billing.Store.Current = new PaidStore();
                    Console.SetOut(tracked);
                    game.Tap(Incubator + "gemShopBtn");
                    game.Tap(Gems + "items0/buyBtn");
                    game.See(Note, "Gem purchase failed.");
                    Assert.Equal(100, Amount(game, 2));
                    Assert.DoesNotContain("LogPurchase", tracked.ToString());
                }
                finally { Billing.Store.Current = store; Console.SetOut(console); }
        }

        [Fact]
        public void TrackingAPurchaseLogsItsPriceInDollars()
        {
            var tracked = new StringWriter();
            var console = Console.Out;
            using (var game = Home())
                try
                {
                    Console.SetOut(tracked);
                    ((MVCSContext)game.Find("Root").GetComponent<ContextView>().context).dispatcher.Dispatch(ShopEvent.TrackPurchase, new DataPurchase { price = 4.99f, pkg = "2" });
                    game.Wait(0.1f);
                    Assert.Contains("LogPurchase(4.99 USD)", tracked.ToString());
                }
                finally { Console.SetOut(console); }
        }

        [Fact]
        public void TheShardShopListsItsOffersCostsAndCountdown()
        {
            using (var game = Home())
            {
                Get<UserModel>().userShopShardRefresh.refreshAt = GameServer.Now(7230);
                game.Tap(Incubator + "shardShopBtn");
                game.See(Shards + "items0/shardNumTxt", "5");
                Assert.Equal("x200", game.Text(Shards + "items0/costTxt"));
                Assert.Equal("x20", game.Text(Shards + "items2/costTxt"));
                Assert.Equal("x5", game.Text(Shards + "costTxt"));
                Assert.Equal("1000", game.Text(Shards + "coinTxt"));
                Assert.StartsWith("02:00:", game.Text(Shards + "remainingTxt"));
            }
        }

        [Fact]
        public void WhenTheCountdownEndsTheShopAsksForNewOffers()
        {
            using (var game = Home())
            {
                game.Me().O("shopShardRefresh")["refreshAt"] = GameServer.Now(-5);
                game.Me().ById("shopShard", 1)["times"] = 3;
                Get<UserModel>().userShopShardRefresh.refreshAt = GameServer.Now(-5);
                Get<UserModel>().userShopShard.Find(x => x.place == 1).times = 3;
                game.Tap(Incubator + "shardShopBtn");
                game.See(Shards + "items0/shardNumTxt", "5");
                Assert.NotEqual("00:00:00", game.Text(Shards + "remainingTxt"));
                Assert.Equal(0, GameServer.I(game.Me().ById("shopShard", 1), "times"));
            }
        }

        [Fact]
        public void BuyingAShardSpendsItsCostAndLowersTheStock()
        {
            using (var game = Home())
            {
                game.Tap(Incubator + "shardShopBtn");
                var had = Get<UserModel>().shards.Find(x => x.itemId == 10001).amount;
                game.Tap(Shards + "items0/buyBtn");
                game.See(Shards + "items0/shardNumTxt", "4");
                game.See(Shards + "coinTxt", "800");
                Assert.Equal("x1", game.Text(Reward + "rewardItems0/amount"));
                Assert.Equal(had + 1, Get<UserModel>().shards.Find(x => x.itemId == 10001).amount);
            }
        }

        [Fact]
        public void ASoldOutShardShowsSoldOutAndIsRefused()
        {
            using (var game = Home())
            {
                game.Me().ById("shopShard", 1)["times"] = 5;
                Get<UserModel>().userShopShard.Find(x => x.place == 1).times = 5;
                game.Tap(Incubator + "shardShopBtn");
                game.See(Shards + "items0/shardNumTxt", "0");
                Assert.NotNull(game.Find(Shards + "items0/soldout"));
                Assert.Null(game.Find(Shards + "items0/buyBtn"));
                game.Find(Shards.TrimEnd('/')).GetComponent<ShardShopView>().onBuy(new DataShardItemRender { place = 1, shardNum = 0 });
                game.See(Note, "You can not buy anymore before the next refresh!");
            }
        }

        [Fact]
        public void RefreshingTheShardShopCostsMoreEachTime()
        {
            using (var game = Home())
            {
                game.Tap(Incubator + "shardShopBtn");
                game.Tap(Shards + "refreshBtn");
                game.See(Shards + "costTxt", "x10");
                game.See(Shards + "gemTxt", "95");
                game.Tap(Shards + "refreshBtn");
                game.See(Shards + "costTxt", "x15");
                game.See(Shards + "gemTxt", "85");
            }
        }

        [Fact]
        public void ARefreshWithoutEnoughGemsGivesTheMessageAndNoRequest()
        {
            using (var game = Home())
            {
                Get<UserModel>().properties.Find(x => x.itemId == 2).amount = 4;
                game.Tap(Incubator + "shardShopBtn");
                game.Tap(Shards + "refreshBtn");
                game.See(Note, "Not enough gems!");
                Assert.Equal(0, GameServer.I(game.Me().O("shopShardRefresh"), "times"));
            }
        }

        [Fact]
        public void TheShardDetailOpensFromTheShop()
        {
            using (var game = Home())
            {
                game.Tap(Incubator + "shardShopBtn");
                game.Tap(Shards + "items2/showDetailBtn");
                game.See("Root/Canvas/ShardDetailView/nameTxt", "Gale");
                Assert.True(Get<GlobalModel>().IsFromShardShop);
                var detail = game.Find("Root/Canvas/ShardDetailView");
                Assert.False(detail.GetComponent<ShardDetailView>().composeBtn.gameObject.activeInHierarchy);
                Assert.DoesNotContain(detail.GetComponentsInChildren<UnityEngine.UI.Text>(), x => x.text.StartsWith("x")); // no compose count
            }
        }
    }
}
