using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Beast.Common;
using Beast.Data;
using Beast.Revenge;
using Xunit;
using static Beast.Tests.SattlementTests;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class ArenaTests
    {
        const string Arena = "Root/Canvas/HomeCommonView/SubPageView/ArenaView/";
        const string Notice = "Root/Canvas/GlobalNotificationPopup/txtContent";
        const string Revenge = "Root/Canvas/RevengeView/revangeListView/content/";

        static Game ArenaPage()
        {
            var game = AtHome();
            Tap(game, "Root/Canvas/HomeCommonView/items1");
            game.Until(() => game.Find(Arena + "startBtn") != null, what: "the arena page");
            return game;
        }

        /// <summary>The player's arena battle, ended with that result, and back Home.</summary>
        static void Fight(Game game, int winOrLose)
        {
            StartArenaBattle(game);
            EndBattle(game, winOrLose);
            var back = "Root/Canvas/SattlementView/" + (winOrLose == 1 ? "SattlementWinArenaView(Clone)" : "SattlementLoseView(Clone)") + "/backBtn";
            Tap(game, back);
            game.Until(() => game.Find("Root/Canvas/HomeCommonView/coinNum") != null, what: "home");
        }

        /// <summary>Another player on the server, with the new player's team.</summary>
        static void OtherPlayer(Game game, string udid)
        {
            string token;
            game.Server.Handle("01001", new NameValueCollection { { "udid", udid } }, null, out token);
        }

        [Fact]
        public void TheArenaPageShowsGradeScoreSlotCostsAndTheWeeksReward()
        {
            using (var game = ArenaPage())
            {
                game.Until(() => game.Text(Arena + "numGrade") == "Bronze", what: "the grade");
                Assert.Equal("0/100", game.Text(Arena + "txtProgress"));
                Assert.Equal("50", game.Text(Arena + "equipmentSlots2/cost"));
                Assert.Equal("100", game.Text(Arena + "equipmentSlots3/cost"));
                Assert.NotNull(game.Find(Arena + "rewardClaimBtn"));
            }
        }

        [Fact]
        public void StartingABattleFillsBothTeamsFromTheAnswerAndLoadsTheBattle()
        {
            using (var game = ArenaPage())
            {
                StartArenaBattle(game);
                var battle = Get<BattleModel>();
                Assert.Equal(BattleType.Arena, battle.battleType);
                Assert.Equal("Rival 1", battle.opponent.profile.name);
                Assert.Equal(new[] { 1, 2, 3 }, battle.opponent.heroes.Select(x => x.pos));
                Assert.Equal(2, battle.self.heroes.Count);
                Assert.Same(battle.opponent.profile, Get<GlobalModel>().oppentProfile);
                Assert.Equal(4, Get<UserModel>().heart.amount);
            }
        }

        [Fact]
        public void WithoutHeartsStartGetsThePromptWhichOpensTheHeartShop()
        {
            using (var game = ArenaPage())
            {
                for (int i = 0; i < 5; i++) Fight(game, 0);
                Assert.Equal(0, Get<UserModel>().heart.amount);
                Tap(game, "Root/Canvas/HomeCommonView/items1");
                Tap(game, Arena + "startBtn");
                game.Until(() => game.Text(Notice) == "Lack of heart, whether to jump to the store to buy heart?", what: "the prompt");
                Tap(game, "Root/Canvas/GlobalNotificationPopup/btnYes");
                game.Until(() => game.Find("Root/Canvas/HeartShopView") != null, what: "the heart shop");
                Assert.Null(game.Find("Root/Canvas/GUIView"));
            }
        }

        [Fact]
        public void AHeroMovedToTheThirdSlotIsStoredThere()
        {
            using (var game = ArenaPage())
            {
                Tap(game, Arena + "heroSlots0/button");
                Tap(game, "Root/Canvas/HeroSelectPopup/removeBtn");
                game.Until(() => game.Find(Arena + "heroSlots0/hero") == null, what: "the emptied slot");
                game.Wait(0.5f);
                Tap(game, Arena + "heroSlots2/button");
                Tap(game, "Root/Canvas/HeroSelectPopup/addBtn");
                game.Until(() => game.Find(Arena + "heroSlots2/hero") != null, what: "the hero in slot 3");
                Assert.NotNull(Get<UserModel>().heroTeam.Single(x => x.pos == 3).hero);
            }
        }

        [Fact]
        public void ChosenEquipmentFillsTheArenaSlot()
        {
            using (var game = ArenaPage())
            {
                Tap(game, Arena + "equipmentSlots0/button");
                Tap(game, "Root/Canvas/EquipmentSelectPopup/addBtn");
                game.Until(() => game.Find(Arena + "equipmentSlots0/item") != null, what: "the equipment");
                Assert.NotNull(Get<UserModel>().arenaEquipments.Single(x => x.pos == 1).equipment);
            }
        }

        [Fact]
        public void SlotsUnlockInOrderAndOnlyWithEnoughGems()
        {
            using (var game = ArenaPage())
            {
                Tap(game, Arena + "equipmentSlots3/button");
                game.Until(() => game.Text(Notice) == "Please unlock previous slot first!", what: "the order prompt");
                Tap(game, "Root/Canvas/GlobalNotificationPopup/btnYes");
                Tap(game, Arena + "equipmentSlots2/button");
                game.Until(() => Get<UserModel>().gem.amount == 50, what: "slot 3 bought");
                game.Until(() => game.Find(Arena + "equipmentSlots2/theLock") == null, what: "slot 3 unlocked");
                Tap(game, Arena + "equipmentSlots3/button");
                game.Until(() => game.Text(Notice) == "Need more gems!", what: "the gem prompt");
                Assert.Equal(50, Get<UserModel>().gem.amount);
            }
        }

        [Fact]
        public void ClaimingTheWeeksRankRewardShowsItOnceAndAddsItsGems()
        {
            using (var game = ArenaPage())
            {
                Tap(game, Arena + "rewardClaimBtn");
                game.Until(() => game.Text("Root/Canvas/RewardView/rewardItems0/amount") == "x10", what: "the reward");
                Assert.Equal(110, Get<UserModel>().gem.amount);
                game.Until(() => game.Find(Arena + "rewardClaimBtn") == null, what: "the claim button gone");
                Assert.Null(Get<Beast.Arena.RewardModel>().GetClaimUserArenaRankReward());
            }
        }

        [Fact]
        public void TheRewardListShowsTheTiersAbove()
        {
            using (var game = ArenaPage())
            {
                Tap(game, Arena + "showRewardListBtn");
                game.Until(() => game.Find(Arena + "rewardListHost/rewardList/content/RankRewardItem(Clone)/scoreTxt") != null, what: "the tiers");
                var tiers = game.Find(Arena + "rewardListHost/rewardList/content").transform;
                Assert.Equal(new[] { "Silver", "Gold" }, Enumerable.Range(0, tiers.childCount).Select(i => tiers.GetChild(i).Find("scoreTxt").GetComponent<UnityEngine.UI.Text>().text));
            }
        }

        [Fact]
        public void ARankingRowOpensThatPlayersProfile()
        {
            using (var game = ArenaPage())
            {
                OtherPlayer(game, "other");
                Tap(game, Arena + "rankBtn");
                var row = "Root/Canvas/RankPopup/worldRankList/content/WorldRankItem(Clone)";
                game.Until(() => game.Find(row + "/userName") != null, what: "the ranking");
                var rows = game.Find("Root/Canvas/RankPopup/worldRankList/content").transform;
                Assert.Equal(2, rows.childCount);
                var other = rows.GetChild(1);
                var name = other.Find("userName").GetComponent<UnityEngine.UI.Text>().text;
                Host.Program.Click(other.Find("btnView").gameObject);
                game.Until(() => game.Text("Root/Canvas/PlayerProfileView/nameTxt") == name, what: "the profile");
            }
        }

        [Fact]
        public void TheFriendsTabOfAFacebookPlayerRanksThePlayer()
        {
            using (var game = new Game())
            {
                Tap(game, "Root/Canvas/LoginView/facebookBtn");
                Tap(game, "Root/Canvas/HomeCommonView/items1");
                Tap(game, Arena + "rankBtn");
                Tap(game, "Root/Canvas/RankPopup/friendTg");
                game.Until(() => game.Find("Root/Canvas/RankPopup/friendRankList/content/FriendRankItem(Clone)") != null, what: "the friend ranking");
                Assert.Equal("1", game.Text("Root/Canvas/RankPopup/friendRankList/content/FriendRankItem(Clone)/rank"));
            }
        }

        [Fact]
        public void MatchingSwapsBeatTheRivalWithinTheClockAndShowTheWinScreen()
        {
            using (var game = ArenaPage())
            {
                StartArenaBattle(game);
                var battle = Get<BattleModel>();
                for (int i = 0; !battle.isGameOver; i = (i + 1) % 42)
                {
                    Host.Program.Run("swipe Root/Canvas/GridView/cellContainer/" + i + " right", System.IO.TextWriter.Null);
                    game.Wait(0.3f);
                }
                Assert.Equal(1, battle.winOrLose);
                Tap(game, "Root/Canvas/GUIView/winOrLose");
                game.Until(() => game.Find("Root/Canvas/SattlementView/SattlementWinArenaView(Clone)") != null, what: "the arena win screen");
            }
        }

        [Fact]
        public void ALostBattleLeavesARevengeWhoseEnemyProfileOpens()
        {
            using (var game = ArenaPage())
            {
                Fight(game, 0);
                Tap(game, "Root/Canvas/HomeCommonView/items1");
                Tap(game, Arena + "revangeBtn");
                var item = Revenge + "ChallengeItem(Clone)/";
                game.Until(() => game.Text(item + "defNameTxt") == "Rival 1", what: "the revenge");
                Assert.Equal("x50", game.Text(item + "costNumTxt"));
                Tap(game, item + "viewBtn");
                game.Until(() => game.Text("Root/Canvas/PlayerProfileView/nameTxt") == "Rival 1", what: "the enemy's profile");
            }
        }

        [Fact]
        public void ARevengeWinCountsOnItsRecordAndItsFirstChestCanBeClaimed()
        {
            using (var game = ArenaPage())
            {
                Fight(game, 0);
                int coins = Get<UserModel>().coin.amount;
                Tap(game, "Root/Canvas/HomeCommonView/items1");
                Tap(game, Arena + "revangeBtn");
                Tap(game, Revenge + "ChallengeItem(Clone)/revangeBtn");
                game.Until(() => game.Find("Root/Canvas/GUIView") != null, what: "the revenge battle");
                var feud = Get<UserModel>().userRevange.Single();
                Assert.Equal(feud.id, Get<BattleModel>().revengeId);
                Assert.Equal(coins - 50, Get<UserModel>().coin.amount);
                EndBattle(game, 1);
                Tap(game, "Root/Canvas/SattlementView/SattlementWinArenaView(Clone)/backBtn");
                game.Until(() => game.Find("Root/Canvas/HomeCommonView/coinNum") != null, what: "home");
                Assert.Equal(1, Get<UserModel>().userRevange.Single().attackerWinCount);
                Context().dispatcher.Dispatch(RevengeEvent.ClaimReward, new DataClaimReward { revangeId = feud.id, rankList = new List<int> { 1 } });
                game.Until(() => game.Find("Root/Canvas/RewardView") != null, what: "the chest's reward");
                Assert.Equal(1, Get<UserModel>().userRevange.Single().boxes[0].status);
            }
        }

        [Fact]
        public void EveryRevengeKeepsCountingDownWhenTheListRefreshes()
        {
            using (var game = ArenaPage())
            {
                var user = Get<UserModel>();
                foreach (var s in new[] { 4, 3600, 7200, -60, -120 }) // the first feud ends in a few seconds, which refreshes the list; two are over
                    user.userRevange.Add(new VoUserRevange { id = 900 + user.userRevange.Count, attackerFlag = true, endAt = System.DateTime.UtcNow.AddSeconds(s).ToString(BeastServer.GameServer.DATE),
                        enemyInfo = user.profile, boxes = Enumerable.Range(1, 3).Select(b => new VoBox { id = b, boxId = b, rank = b }).ToList() });
                Tap(game, Arena + "revangeBtn");
                System.Func<string[]> times = () => game.Find("Root/Canvas/RevengeView").GetComponentsInChildren<UnityEngine.UI.Text>().Where(x => x.name == "remainingTimeTxt").Select(x => x.text).ToArray();
                game.Until(() => game.Find("Root/Canvas/RevengeView") != null && times().Length == 5 && game.Find(Revenge).transform.GetChild(2).gameObject.activeSelf == false, what: "the first feud over");
                var before = times();
                game.Until(() => times().Zip(before, (a, b) => a != b).All(x => x), what: "every countdown going on");
            }
        }

        [Fact]
        public void ARevengeWinShowsTheRevengeEnemyNotTheLastArenaOpponent()
        {
            using (var game = AtHome())
            {
                OtherPlayer(game, "first");
                OtherPlayer(game, "second");
                Fight(game, 0);
                var first = Get<GlobalModel>().oppentProfile.name;
                Fight(game, 0);
                Assert.NotEqual(first, Get<GlobalModel>().oppentProfile.name);
                Tap(game, "Root/Canvas/HomeCommonView/items1");
                Tap(game, Arena + "revangeBtn");
                game.Until(() => game.Find(Revenge).transform.childCount == 2, what: "two revenges");
                var items = game.Find(Revenge).transform;
                var item = Enumerable.Range(0, 2).Select(i => items.GetChild(i)).Single(x => x.Find("defNameTxt").GetComponent<UnityEngine.UI.Text>().text == first);
                Host.Program.Click(item.Find("revangeBtn").gameObject);
                game.Until(() => game.Find("Root/Canvas/GUIView") != null, what: "the revenge battle");
                EndBattle(game, 1);
                game.Until(() => game.Find("Root/Canvas/SattlementView/SattlementWinArenaView(Clone)/opponentSummary") != null, what: "the win view");
                Assert.Equal(first, game.Text("Root/Canvas/SattlementView/SattlementWinArenaView(Clone)/opponentSummary/name"));
            }
        }
    }
}
