using Beast.Common;
using Beast.Data;
using Beast.Home;
using BeastServer;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class IncubatorTests
    {
        internal const string Page = "Root/Canvas/HomeCommonView/SubPageView/IncubatorView/";
        internal const string Reveal = "Incubator/Canvas/IncubatorRewardView/";
        const string Popup = "Root/Canvas/GlobalNotificationPopup/";

        /// <summary>An instance from the Home scene's context (its models and the cross-context ones).</summary>
        internal static T Get<T>() { return ((MVCSContext)GameObject.Find("Root").GetComponent<ContextView>().context).injectionBinder.GetInstance<T>(); }

        internal static void AtHome(Game game) { game.Until(() => game.Find(Page + "packageBtn") != null, what: "the incubator page"); }

        /// <summary>Starts the first egg, finishes it with gems and taps through the reveal until its scene closes.</summary>
        internal static void HatchFirstEgg(Game game)
        {
            game.Click(Page + "startBtn");
            game.Click(Page + "finishBtn");
            game.Until(() => game.Find(Reveal + "stage2") != null, what: "the first reward");
            while (game.Find("Incubator") != null)
            {
                if (game.Find(Reveal + "stage2") != null) Host.Program.Click(game.Find(Reveal + "stage2Btn"));
                game.Wait(0.2f);
            }
        }

        static void Refresh(int status)
        {
            Get<UserModel>().userIncubator.status = status;
            Get<GlobalModel>().dispatcher.Dispatch(GlobalEvent.UserUpdateIncubator);
        }

        [Fact]
        public void StartingTheEggShowsItsCountdownAndGemCost()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Click(Page + "startBtn");
                game.Until(() => game.Find(Page + "finishBtn") != null, what: "incubating");
                game.Wait(1.5f);
                Assert.StartsWith("00:09:5", game.Text(Page + "cdTxt"));
                Assert.Equal("Cost: 10", game.Text(Page + "costTxt"));
            }
        }

        [Fact]
        public void FinishingWithGemsRevealsTheRewardsAndReturnsToThePage()
        {
            using (var game = new Game())
            {
                AtHome(game);
                HatchFirstEgg(game);
                Assert.Equal("90", game.Text("Root/Canvas/HomeCommonView/gemNum"));
                Assert.True(Get<UserModel>().shards.Find(x => x.itemId == 10001).amount >= 10);
                Assert.NotNull(game.Find(Page + "incubatorProgressGO"));
                Assert.Null(game.Find(Page + "startBtn"));
            }
        }

        [Fact]
        public void TheRevealShowsEachRewardThenAllTogether()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Click(Page + "startBtn");
                game.Click(Page + "finishBtn");
                game.Until(() => game.Find(Reveal + "stage1") != null, what: "the egg");
                Assert.Equal("3", game.Text(Reveal + "stage1NumTxt"));
                game.Until(() => game.Find(Reveal + "shardGO") != null, what: "the shard");
                Assert.Equal("Ember Shard", game.Text(Reveal + "shardName"));
                game.Click(Reveal + "stage2Btn");
                Assert.Equal("Coin", game.Text(Reveal + "itemName"));
                Assert.Equal("X 100", game.Text(Reveal + "itemNum"));
                game.Click(Reveal + "stage2Btn");
                game.Click(Reveal + "stage2Btn");
                Assert.NotNull(game.Find(Reveal + "stage3"));
                Assert.Equal("X 1", game.Text(Reveal + "numTxts2"));
            }
        }

        [Fact]
        public void TheRevealLeavesThePlayersAmountsAsTheServerHasThem()
        {
            using (var game = new Game())
            {
                AtHome(game);
                HatchFirstEgg(game);
                Assert.Equal(1100, Get<UserModel>().coin.amount);
                Assert.Equal(3, Get<UserModel>().heroEvolveMaterials.Find(x => x.itemId == 70001).amount);
            }
        }

        [Fact]
        public void FinishingWithTooFewGemsOffersTheGemShop()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Click(Page + "startBtn");
                game.Until(() => game.Find(Page + "finishBtn") != null, what: "incubating");
                Get<UserModel>().gem.amount = 5;
                game.Click(Page + "finishBtn");
                game.Until(() => game.Text(Popup + "txtContent") == "Need more gems!", what: "the message");
                game.Click(Popup + "btnYes");
                game.Until(() => game.Find("Root/Canvas/GemShopView") != null, what: "the gem shop");
                Assert.NotNull(game.Find(Page + "finishBtn"));
            }
        }

        [Fact]
        public void AHatchedEggIsClaimed()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Click(Page + "startBtn");
                game.Until(() => game.Find(Page + "finishBtn") != null, what: "incubating");
                game.Server.Current.U["incubator"]["endAt"] = GameServer.Now(-1);
                Get<UserModel>().userIncubator.endAt = GameServer.Now(-1);
                game.Click(Page + "claimBtn");
                game.Until(() => game.Find(Reveal + "stage2") != null, what: "the reveal");
                Assert.Equal("100", game.Text("Root/Canvas/HomeCommonView/gemNum"));
                Assert.Equal(0, Get<UserModel>().userIncubator.status);
            }
        }

        [Fact]
        public void ThePageFollowsTheIncubatorStatus()
        {
            using (var game = new Game())
            {
                AtHome(game);
                Refresh(IncubatorModel.NOT_ENOUGH);
                Assert.NotNull(game.Find(Page + "incubatorProgressGO"));
                Assert.Null(game.Find(Page + "egg"));
                Refresh(IncubatorModel.INCUBATED);
                Assert.NotNull(game.Find(Page + "claimBtn"));
                Assert.NotNull(game.Find(Page + "egg"));
                Refresh(IncubatorModel.COMPLETE);
                Assert.Null(game.Find(Page + "claimBtn"));
                Assert.Null(game.Find(Page + "egg"));
                Assert.Null(game.Find(Page + "startBtn"));
            }
        }

        [Fact]
        public void TheFinishCostIsTheTimeLeftInStartedStepsOfTimeScale()
        {
            using (var game = new Game())
            {
                AtHome(game);
                var inc = Get<UserModel>().userIncubator;
                var model = Get<IncubatorModel>();
                inc.endAt = GameServer.Now(61);
                Assert.Equal(2, model.CostItemNum());
                inc.endAt = GameServer.Now(600);
                Assert.Equal(10, model.CostItemNum());
                Assert.Equal(2, model.CostItemId());
            }
        }

        [Fact]
        public void TheEnergyBarOnTheWorldsPageShowsTheNextEgg()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Click("Root/Canvas/HomeCommonView/items3");
                const string bar = "Root/Canvas/HomeCommonView/SubPageView/WorldView/IncubatorEnergyBar/";
                game.Until(() => game.Find(bar + "incubatorProgressTxt") != null, what: "the energy bar");
                Assert.Equal("0/40", game.Text(bar + "incubatorProgressTxt"));
                Assert.Equal("40", game.Text(bar + "eggInfoTip/items1/numTxt"));
            }
        }

        [Fact]
        public void TheShardShopShortcutClearsTheNewShardHint()
        {
            using (var game = new Game())
            {
                AtHome(game);
                HatchFirstEgg(game);
                game.Until(() => game.Find(Page + "hasNewShard") != null, what: "the hint");
                game.Click(Page + "shardShopBtn");
                game.Until(() => game.Find("Root/Canvas/ShardShopView") != null, what: "the shard shop");
                game.Until(() => game.Server.Current.ById("hintList", 3)["amount"].GetValue<int>() == 0, what: "the hint cleared");
            }
        }

        [Fact]
        public void TheShortcutsOpenTheirViews()
        {
            using (var game = new Game())
            {
                AtHome(game);
                foreach (var (btn, view) in new[] { ("questBtn", "QuestView"), ("packageBtn", "PackageView"), ("gemShopBtn", "GemShopView") })
                {
                    game.Click(Page + btn);
                    game.Until(() => game.Find("Root/Canvas/" + view) != null, what: view);
                }
                game.Click(Page + "incubatorBtn");
                game.Until(() => game.Text(Popup + "txtContent") == "Go to the arena or world to get eggs!", what: "the message");
            }
        }
    }
}
