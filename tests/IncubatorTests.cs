using Beast.Common;
using Beast.Data;
using Beast.Home;
using BeastServer;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;
using static Beast.Tests.Game;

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

        /// <summary>Plays from the login view to the incubator page (the home page).</summary>
        internal static void AtHome(Game game)
        {
            game.PlayToHome();
            game.Until(() => game.Find(Page + "incubatorProgressGO") == null, Net, "the incubator page with its egg");
        }

        /// <summary>Starts the first egg, finishes it with gems and taps through the reveal until its scene closes.</summary>
        internal static void HatchFirstEgg(Game game)
        {
            game.Tap(Page + "startBtn");
            game.Tap(Page + "finishBtn");
            game.Until(() => game.Find(Reveal + "stage2") != null, Net, "the first reward");
            while (game.Find("Incubator") != null)
            {
                if (game.Find(Reveal + "stage2") != null) Host.Program.Click(game.Find(Reveal + "stage2Btn"));
                game.Wait(0.2f);
            }
        }

        static void Refresh(int status)
        {
            Get<UserModel>().userIncubator.status = status;
            ((MVCSContext)GameObject.Find("Root").GetComponent<ContextView>().context).dispatcher.Dispatch(GlobalEvent.UserUpdateIncubator);
        }

        [Fact]
        public void StartingTheEggShowsItsCountdownAndGemCost()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Tap(Page + "startBtn");
                game.Until(() => game.Find(Page + "finishBtn") != null, Net, "incubating");
                Assert.Matches("^00:(10:00|09:[45][0-9])$", game.Text(Page + "cdTxt"));
                game.See(Page + "costTxt", "Cost: 10");
            }
        }

        [Fact]
        public void AHomeThatOpensOnTheWorldPageStillShowsTheEggOnTheIncubatorPage()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Tap("Root/Canvas/HomeCommonView/items3");
                game.Tap("Root/Canvas/HomeCommonView/profileBtn");
                game.Tap("Root/Canvas/UserProfilePopup/login/connectBtn"); // signs in: Login, then Home again
                game.Until(() => game.Find("Root/Canvas/LoginView") != null, Net, "the login view");
                game.Until(() => game.Find("Root/Canvas/HomeCommonView/SubPageView/WorldView") != null && game.Find(Page) == null, Net, "home on the world page");
                game.Tap("Root/Canvas/HomeCommonView/items2");
                game.Wait(1);
                Assert.Equal(0.6f, game.Find(Page + "egg").GetComponent<SpriteRenderer>().color.a); // shown as not started
            }
        }

        [Fact]
        public void FinishingWithGemsRevealsTheRewardsAndReturnsToThePage()
        {
            using (var game = new Game())
            {
                AtHome(game);
                HatchFirstEgg(game);
                game.See("Root/Canvas/HomeCommonView/gemNum", "90");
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
                game.Tap(Page + "startBtn");
                game.Tap(Page + "finishBtn");
                game.Until(() => game.Find(Reveal + "stage1") != null, Net, "the egg");
                game.See(Reveal + "stage1NumTxt", "3");
                game.Until(() => game.Find(Reveal + "shardGO") != null, Net, "the shard");
                game.See(Reveal + "shardName", "Ember Shard");
                game.Tap(Reveal + "stage2Btn");
                game.See(Reveal + "itemName", "Coin");
                game.See(Reveal + "itemNum", "X 100");
                game.Tap(Reveal + "stage2Btn");
                game.Tap(Reveal + "stage2Btn");
                Assert.NotNull(game.Find(Reveal + "stage3"));
                game.See(Reveal + "numTxts2", "X 1");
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
                game.Tap(Page + "startBtn");
                game.Until(() => game.Find(Page + "finishBtn") != null, Net, "incubating");
                Get<UserModel>().gem.amount = 5;
                game.Tap(Page + "finishBtn");
                game.Until(() => game.Text(Popup + "txtContent") == "Need more gems!", Net, "the message");
                game.Tap(Popup + "btnYes");
                game.Until(() => game.Find("Root/Canvas/GemShopView") != null, Net, "the gem shop");
                Assert.NotNull(game.Find(Page + "finishBtn"));
            }
        }

        [Fact]
        public void AHatchedEggIsClaimed()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Tap(Page + "startBtn");
                game.Until(() => game.Find(Page + "finishBtn") != null, Net, "incubating");
                game.Me().U["incubator"]["endAt"] = GameServer.Now(2);
                Get<UserModel>().userIncubator.endAt = GameServer.Now(2);
                game.Tap(Page + "claimBtn");
                game.Until(() => game.Find(Reveal + "stage2") != null, Net, "the reveal");
                game.See("Root/Canvas/HomeCommonView/gemNum", "100");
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
                game.Tap("Root/Canvas/HomeCommonView/items3");
                const string bar = "Root/Canvas/HomeCommonView/SubPageView/WorldView/IncubatorEnergyBar/";
                game.Until(() => game.Find(bar + "incubatorProgressTxt") != null, Net, "the energy bar");
                game.See(bar + "incubatorProgressTxt", "0/40");
                game.See(bar + "eggInfoTip/items1/numTxt", "40");
                var starts = 0;
                ((MVCSContext)GameObject.Find("Root").GetComponent<ContextView>().context).dispatcher.AddListener(IncubatorEvent.Start, () => starts++);
                Get<UserModel>().userIncubator.amount += 40;
                for (int i = 0; i < 3; i++) Refresh(0);
                game.Tap(bar + "StartBtn");
                Assert.Equal(1, starts);
            }
        }

        [Fact]
        public void TheShardShopShortcutClearsTheNewShardHint()
        {
            using (var game = new Game())
            {
                AtHome(game);
                HatchFirstEgg(game);
                game.Until(() => game.Find(Page + "hasNewShard") != null, Net, "the hint");
                game.Tap(Page + "shardShopBtn");
                game.Until(() => game.Find("Root/Canvas/ShardShopView") != null, Net, "the shard shop");
                game.Until(() => game.Me().ById("hintList", 3)["amount"].GetValue<int>() == 0, Net, "the hint cleared");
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
                    game.Tap(Page + btn);
                    game.Until(() => game.Find("Root/Canvas/" + view) != null, Net, view);
                }
            }
        }
    }
}
