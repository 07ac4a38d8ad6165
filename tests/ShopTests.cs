using System;
using System.IO;
using Beast.Common;
using Beast.Shop;
using BeastServer;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Beast.Tests
{
    // The shops (hearts, gems, shards) as the player uses them from the home screen, and their rules.
    [Collection("Engine")]
    public class ShopTests
    {
        const string Bar = "Root/Canvas/HomeCommonView/", Incubator = Bar + "SubPageView/IncubatorView/";
        const string Hearts = "Root/Canvas/HeartShopView/", Gems = "Root/Canvas/GemShopView/", Shards = "Root/Canvas/ShardShopView/";
        const string Note = "Root/Canvas/GlobalNotificationPopup/txtContent", Reward = "Root/Canvas/RewardView/";
        const float Net = 300;

        static Game Home()
        {
            var game = new Game();
            Tap(game, "Root/Canvas/LoginView/playBtn");
            game.Until(() => game.Find(Incubator + "shardShopBtn") != null, Net, "home");
            return game;
        }

        static void Tap(Game game, string path)
        {
            game.Until(() => game.Find(path) != null, Net, path);
            game.Wait(0.1f);
            Host.Program.Click(game.Find(path));
        }

        static void See(Game game, string path, string text) { game.Until(() => game.Text(path) == text, Net, path + " = " + text); }
        static T Get<T>() { return ((MVCSContext)Context.firstContext).injectionBinder.GetInstance<T>(); }
        static Player Me(Game game) { return game.Server.Find(PlayerPrefs.GetString("token")); }
        static int Amount(Game game, int itemId) { return Me(game).Amount(itemId); }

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
                Tap(game, Bar + "heartBtn");
                See(game, Hearts + "items1/priceTxt", "20");
                Tap(game, Hearts + "items0/buyBtn");
                See(game, Reward + "rewardItems0/amount", "x1");
                See(game, Bar + "heartNum", "6");
                See(game, Bar + "gemNum", "95");
            }
        }

        [Fact]
        public void HeartsWithoutEnoughGemsGiveTheMessageAndNoRequest()
        {
            using (var game = Home())
            {
                Get<UserModel>().properties.Find(x => x.itemId == 2).amount = 4;
                Tap(game, Bar + "heartBtn");
                Tap(game, Hearts + "items0/buyBtn");
                See(game, Note, "Not enough gems!");
                Assert.Equal(100, Amount(game, 2));
            }
        }

        [Fact]
        public void AHeartOfferBoughtOutForTodayIsRefusedByTheClient()
        {
            using (var game = Home())
            {
                Get<UserModel>().userShopHeart.Find(x => x.shopHeartId == 2).times = 2;
                Tap(game, Bar + "heartBtn");
                Tap(game, Hearts + "items1/buyBtn");
                See(game, Note, "You can not buy anymore today!");
                Assert.Equal(100, Amount(game, 2));
            }
        }

        [Fact]
        public void TheGemShopListsItsOffersAndAnUnpaidPurchaseFails()
        {
            using (var game = Home())
            {
                Tap(game, Incubator + "gemShopBtn");
                See(game, Gems + "items1/numTxt", "x330");
                Assert.Equal("$4.99", game.Text(Gems + "items1/priceTxt"));
                Tap(game, Gems + "items1/buyBtn");
                See(game, Note, "Payment failed.");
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
                    Tap(game, Incubator + "gemShopBtn");
                    Tap(game, Gems + "items0/buyBtn");
                    See(game, Note, "Gem purchase failed.");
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
                Tap(game, Incubator + "shardShopBtn");
                See(game, Shards + "items0/shardNumTxt", "5");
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
                Me(game).O("shopShardRefresh")["refreshAt"] = GameServer.Now(-5);
                Me(game).ById("shopShard", 1)["times"] = 3;
                Get<UserModel>().userShopShardRefresh.refreshAt = GameServer.Now(-5);
                Get<UserModel>().userShopShard.Find(x => x.place == 1).times = 3;
                Tap(game, Incubator + "shardShopBtn");
                See(game, Shards + "items0/shardNumTxt", "5");
                Assert.NotEqual("00:00:00", game.Text(Shards + "remainingTxt"));
                Assert.Equal(0, GameServer.I(Me(game).ById("shopShard", 1), "times"));
            }
        }

        [Fact]
        public void BuyingAShardSpendsItsCostAndLowersTheStock()
        {
            using (var game = Home())
            {
                Tap(game, Incubator + "shardShopBtn");
                var had = Get<UserModel>().shards.Find(x => x.itemId == 10001).amount;
                Tap(game, Shards + "items0/buyBtn");
                See(game, Shards + "items0/shardNumTxt", "4");
                See(game, Shards + "coinTxt", "800");
                Assert.Equal("x1", game.Text(Reward + "rewardItems0/amount"));
                Assert.Equal(had + 1, Get<UserModel>().shards.Find(x => x.itemId == 10001).amount);
            }
        }

        [Fact]
        public void ASoldOutShardShowsSoldOutAndIsRefused()
        {
            using (var game = Home())
            {
                Me(game).ById("shopShard", 1)["times"] = 5;
                Get<UserModel>().userShopShard.Find(x => x.place == 1).times = 5;
                Tap(game, Incubator + "shardShopBtn");
                See(game, Shards + "items0/shardNumTxt", "0");
                Assert.NotNull(game.Find(Shards + "items0/soldout"));
                Assert.Null(game.Find(Shards + "items0/buyBtn"));
                game.Find(Shards.TrimEnd('/')).GetComponent<ShardShopView>().onBuy(new DataShardItemRender { place = 1, shardNum = 0 });
                See(game, Note, "You can not buy anymore before the next refresh!");
            }
        }

        [Fact]
        public void TheServerRefusesAShardItHasSoldOut()
        {
            using (var game = Home())
            {
                Me(game).ById("shopShard", 1)["times"] = 5;
                Tap(game, Incubator + "shardShopBtn");
                Tap(game, Shards + "items0/buyBtn");
                See(game, Note, "Shard purchase failed.");
                Assert.Equal(1000, Amount(game, 3));
            }
        }

        [Fact]
        public void RefreshingTheShardShopCostsMoreEachTime()
        {
            using (var game = Home())
            {
                Tap(game, Incubator + "shardShopBtn");
                Tap(game, Shards + "refreshBtn");
                See(game, Shards + "costTxt", "x10");
                See(game, Shards + "gemTxt", "95");
                Tap(game, Shards + "refreshBtn");
                See(game, Shards + "costTxt", "x15");
                See(game, Shards + "gemTxt", "85");
            }
        }

        [Fact]
        public void ARefreshWithoutEnoughGemsGivesTheMessageAndNoRequest()
        {
            using (var game = Home())
            {
                Get<UserModel>().properties.Find(x => x.itemId == 2).amount = 4;
                Tap(game, Incubator + "shardShopBtn");
                Tap(game, Shards + "refreshBtn");
                See(game, Note, "Not enough gems!");
                Assert.Equal(0, GameServer.I(Me(game).O("shopShardRefresh"), "times"));
            }
        }

        [Fact]
        public void TheShardDetailOpensFromTheShop()
        {
            using (var game = Home())
            {
                Tap(game, Incubator + "shardShopBtn");
                Tap(game, Shards + "items2/showDetailBtn");
                See(game, "Root/Canvas/ShardDetailView/nameTxt", "Gale");
                Assert.True(Get<GlobalModel>().IsFromShardShop);
            }
        }
    }
}
