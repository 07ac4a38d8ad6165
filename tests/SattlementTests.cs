using System.Linq;
using Beast.Common;
using Beast.World;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class SattlementTests
    {
        const string Arena = "Root/Canvas/HomeCommonView/SubPageView/ArenaView/";
        const string Result = "Root/Canvas/SattlementView/";

        internal static MVCSContext Context() { return (MVCSContext)GameObject.Find("Root").GetComponent<ContextView>().context; }
        internal static T Get<T>() { return Context().injectionBinder.GetInstance<T>(); }

        /// <summary>Waits for the object, gives the player's half second to see it, then taps it.</summary>
        internal static void Tap(Game game, string path)
        {
            game.Until(() => game.Find(path) != null, what: path);
            game.Wait(0.5f);
            game.Click(path);
        }

        internal static Game AtHome() { return new Game().PlayToHome(); }

        /// <summary>Starts an arena battle from the arena page, as the player does.</summary>
        internal static void StartArenaBattle(Game game)
        {
            Tap(game, "Root/Canvas/HomeCommonView/items1");
            Tap(game, Arena + "startBtn");
            game.Until(() => game.Find("Root/Canvas/GUIView") != null, what: "the battle");
        }

        /// <summary>The battle ends with that result and the player confirms it (GameShutdownCmd).</summary>
        internal static void EndBattle(Game game, int winOrLose)
        {
            Get<BattleModel>().winOrLose = winOrLose;
            Context().dispatcher.Dispatch(Beast.Battle.GameEvent.GameShutdownCmd);
            game.Until(() => game.Find("Root/Canvas/SattlementView") != null, what: "the settlement");
        }

        [Fact]
        public void AWonArenaBattleShowsTheNewScoreAndBackLeadsHome()
        {
            using (var game = AtHome())
            {
                StartArenaBattle(game);
                EndBattle(game, 1);
                var view = Result + "SattlementWinArenaView(Clone)/";
                game.Until(() => game.Find(view + "selfGradeView") != null, what: "the arena win view");
                Assert.Equal("30/100", game.Text(view + "selfGradeView/gradeText"));
                Assert.Equal("Rival 1", game.Text(view + "opponentSummary/name"));
                Tap(game, view + "continueBtn");
                Assert.NotNull(game.Find(view + "stages1"));
                Tap(game, view + "backBtn");
                game.Until(() => game.Find("Root/Canvas/HomeCommonView") != null, what: "home");
                Assert.Equal(BattleType.Nil, Get<BattleModel>().battleType);
                Assert.False(Get<BattleModel>().isFighting);
            }
        }

        [Fact]
        public void TheLoseViewsGemShopButtonOpensTheGemShopAtHome()
        {
            using (var game = AtHome())
            {
                StartArenaBattle(game);
                EndBattle(game, 0);
                Tap(game, Result + "SattlementLoseView(Clone)/gemBtn");
                game.Until(() => game.Find("Root/Canvas/GemShopView") != null, what: "the gem shop at home");
                Assert.False(Get<GlobalModel>().isFailToGemShop);
            }
        }

        [Fact]
        public void TheLoseViewsReinforceButtonOpensTheHeroTab()
        {
            using (var game = AtHome())
            {
                StartArenaBattle(game);
                EndBattle(game, 0);
                Tap(game, Result + "SattlementLoseView(Clone)/reinforceBtn");
                game.Until(() => game.Find("Root/Canvas/HomeCommonView/SubPageView/HeroView") != null, what: "the hero tab");
                Assert.Equal(0, Get<GlobalModel>().NavId);
            }
        }

        [Fact]
        public void AWonWorldBattleShowsItsStarsAndAwardsAndTheCoinsGrow()
        {
            using (var game = AtHome())
            {
                var user = Get<UserModel>();
                int coins = user.coin.amount;
                var stage = Get<StageModel>();
                stage.StageId = 1;
                stage.Hero = user.heroes[0];
                Context().dispatcher.Dispatch(WorldEvent.BattleStart, new DataBattleStart { stageId = 1, heroId = user.heroes[0].id });
                game.Until(() => game.Find("Root/Canvas/GUIView") != null, what: "the battle");
                EndBattle(game, 1);
                var view = Result + "SattlementWinWorldView(Clone)/";
                game.Until(() => game.Find(view + "stars2") != null, what: "three stars");
                Assert.NotEmpty(Get<Beast.BattleResult.BattleResultModel>().BattleReward.awards);
                Assert.NotNull(game.Find(view + "selfRewardPnl/rewardItems0"));
                Assert.True(Get<UserModel>().coin.amount > coins);
            }
        }

        [Fact]
        public void ASubmissionTheServerRefusesOrThatFailsGoesHome()
        {
            using (var game = AtHome())
            {
                StartArenaBattle(game);
                Get<BattleModel>().battleId = 999;
                EndBattle(game, 1);
                game.Until(() => game.Find("Root/Canvas/HomeCommonView") != null, what: "home");
                Assert.Null(game.Find(Result));

                // a world result that never reaches the server, and No to the retry
                var user = Get<UserModel>();
                Get<StageModel>().StageId = 1;
                Get<StageModel>().Hero = user.heroes[0];
                Context().dispatcher.Dispatch(WorldEvent.BattleStart, new DataBattleStart { stageId = 1, heroId = user.heroes[0].id });
                game.Until(() => game.Find("Root/Canvas/GUIView") != null, what: "the battle");
                game.Server.Stop();
                EndBattle(game, 1);
                Tap(game, "Root/Canvas/GlobalNotificationPopup/btnNo");
                game.Until(() => game.Find("Root/Canvas/HomeCommonView") != null, Game.Net, "home");
                Assert.Null(game.Find(Result));
            }
        }
    }
}
