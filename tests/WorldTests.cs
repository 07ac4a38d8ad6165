using System;
using System.Linq;
using System.Text.Json.Nodes;
using Beast.Common;
using Beast.Data;
using Beast.World;
using BeastServer;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;
using static Beast.Tests.Game;

namespace Beast.Tests
{
    // The world page and the road to a world battle as the player does them, and the rules they rest on.
    [Collection("Engine")]
    public class WorldTests
    {
        const string Bar = "Root/Canvas/HomeCommonView/", Page = Bar + "SubPageView/WorldView/", Cell = Page + "content/worlds/content/Container1/0/";
        const string Next = Page + "content/worlds/nextBtn", Cell2 = Page + "content/worlds/content/Container2/0/";
        const string Stages = "Root/Canvas/WorldStagesView/", Row = Stages + "worldStages/content/StageRow(Clone)/stages";
        const string Ready = "Root/Canvas/WorldReadyView/", Unlock = "Root/Canvas/WorldUnlockView/", Heroes = "Root/Canvas/WorldHeroSelectPopup/";
        const string Note = "Root/Canvas/GlobalNotificationPopup/";

        /// <summary>Logs in, lets `seed` change the player's state on the server (then logs in again to load it), and opens the world page.</summary>
        static Game World(Action<Player> seed = null)
        {
            var game = new Game().PlayToHome();
            if (seed != null)
            {
                seed(game.Me());
                game.LogInAgain();
            }
            game.Tap(Bar + "items3");
            game.Until(() => !string.IsNullOrEmpty(game.Text(Page + "targetTxt")), Net, "the world page");
            return game;
        }

        static bool Active(Game game, string path) { return game.Find(path) != null; }
        static T Home<T>() { return ((MVCSContext)UnityEngine.Object.FindObjectOfType<Beast.Home.HomeBootstrap>().context).injectionBinder.GetInstance<T>(); }
        static int Gems(Game game) { return game.Me().Amount(2); }
        static string Now(int seconds) { return DateTime.UtcNow.AddSeconds(seconds).ToString(GameServer.DATE); }

        static void PassWorld1(Player p) { p.ById("worlds", 1)["status"] = 3; }
        static void Stage1Done(Player p) { p.ById("worlds", 1)["stages"].AsArray().Add(new JsonObject { ["id"] = 1, ["updated"] = 1, ["stageId"] = 1, ["star"] = 2, ["status"] = 1 }); }
        static void Unlocking(Player p) { p.L("worlds").Add(new JsonObject { ["id"] = 2, ["updated"] = 1, ["worldId"] = 2, ["status"] = 1, ["endAt"] = Now(3600), ["stages"] = new JsonArray(), ["inviteFriends"] = new JsonArray() }); }

        /// <summary>Opens world `page` (0 based; the page opens on the last world open) and its stage `stage`, and waits for the ready screen.</summary>
        static void ReadyOn(Game game, int stage, int page = 0)
        {
            if (page > 0 && !Active(game, Cell2)) game.Tap(Next);
            game.Tap((page > 0 ? Cell2 : Cell) + "btn");
            game.Tap(Row + stage + "/btn");
            game.Until(() => Active(game, Ready + "goBtn"), Net, "the ready screen");
        }

        [Fact]
        public void TheWorldPageShowsEachWorldWithItsTarget()
        {
            using (var game = World())
            {
                game.See(Cell + "worldName", "Green Valley");
                game.See(Page + "targetTxt", "Time");
                game.See(Page + "nextItem/worldName", "Ash Peaks");
                Assert.False(Active(game, Cell + "lockImage"));
                game.Tap(Next);
                game.See(Cell2 + "worldName", "Ash Peaks");
                game.See(Page + "targetTxt", "Limit");
                Assert.True(Active(game, Cell2 + "lockImage"));
            }
        }

        [Fact]
        public void UnlockingANextWorldStartsItsCountdownAndGemsEndIt()
        {
            using (var game = World(PassWorld1))
            {
                game.Tap(Next);
                game.Tap(Cell2 + "btn");
                game.Until(() => Active(game, Unlock + "finishBtn"), Net, "the countdown");
                Assert.Equal(1, GameServer.I(game.Me().ById("worlds", 2), "status"));
                game.See(Unlock + "costNumTxt", "60"); // 3600 s at 60 s a gem
                game.Tap(Unlock + "finishBtn");
                game.Until(() => !Active(game, Unlock + "finishBtn"), Net, "the countdown closed");
                Assert.Equal(2, GameServer.I(game.Me().ById("worlds", 2), "status"));
                Assert.Equal(40, Gems(game));
                game.Until(() => !Active(game, Cell2 + "lockImage"), Net, "world 2 open");
                Assert.DoesNotContain(Engine.Roots, g => g.name == "0"); // no dot of the rebuilt row is left behind
                game.Tap(Cell2 + "btn");
                game.See(Stages + "worldNameTxt", "Ash Peaks");
            }
        }

        [Fact]
        public void ANextWorldStaysLockedUntilThePreviousIsPassed()
        {
            using (var game = World())
            {
                game.Tap(Next);
                game.Tap(Cell2 + "btn");
                game.See(Note + "txtContent", "Pass the world before this one first.");
                Assert.Null(game.Me().ById("worlds", 2));
            }
        }

        [Fact]
        public void EndingTheCountdownWithoutGemsOffersTheGemShop()
        {
            using (var game = World(p => { PassWorld1(p); Unlocking(p); p.ByItem("properties", 2)["amount"] = 10; }))
            {
                game.Tap(Next);
                game.Tap(Cell2 + "btn");
                game.Tap(Unlock + "finishBtn");
                game.Tap(Note + "btnYes");
                game.Until(() => Active(game, "Root/Canvas/GemShopView"), Net, "the gem shop");
                Assert.Equal(1, GameServer.I(game.Me().ById("worlds", 2), "status"));
            }
        }

        [Fact]
        public void AskingFriendsNeedsFacebookAndSendsTheRequest()
        {
            using (var game = World(p => { PassWorld1(p); Unlocking(p); }))
            {
                game.Tap(Next);
                game.Tap(Cell2 + "btn");
                game.Tap(Unlock + "sendBtn");
                game.See(Note + "txtContent", "Please login to facebook first!");
                var sns = Get<SNSService>();
                sns.GetFriends();
                game.Until(() => sns.isLogin, Net, "the Facebook sign-in");
                try
                {
                    game.Tap(Unlock + "sendBtn");
                    game.Until(() => Get<UserModel>().worlds.Find(x => x.worldId == 2).inviteFriends.Exists(x => x.facebookId == "100000000000002"), Net, "the friend's invitation");
                }
                finally { Facebook.Unity.FB.LogOut(); }
            }
        }

        [Fact]
        public void TheStageListShowsStarsAndLocks()
        {
            using (var game = World(Stage1Done))
            {
                game.Tap(Cell + "btn");
                game.Until(() => Active(game, Row + "1/btn"), Net, "the stages");
                Assert.True(Active(game, Row + "0/star/star2") && !Active(game, Row + "0/star/star3"));
                Assert.False(Active(game, Row + "1/imgLock"));
                Assert.False(Active(game, Row + "2"));
            }
        }

        [Fact]
        public void ALockedStageOnlyTellsWhy()
        {
            using (var game = World())
            {
                game.Tap(Cell + "btn");
                game.Until(() => Active(game, Row + "1/imgLock"), Net, "stage 2 locked");
                game.Tap(Row + "1/btn");
                game.See(Note + "txtContent", "Pass the stage before this one first.");
                Assert.False(Active(game, Ready + "goBtn"));
            }
        }

        [Fact]
        public void TheReadyScreenShowsTheChosenStagesTargets()
        {
            using (var game = World(Stage1Done))
            {
                ReadyOn(game, 1);
                game.See(Ready + "targetNameTxt", "Target");
                game.See(Ready + "targets0/num", "12");
                Assert.True(Active(game, Ready + "targets1") && !Active(game, Ready + "targets2") && !Active(game, Ready + "timeAttackGO"));
                game.Tap(Ready + "CloseBtn");
                game.Tap(Row + "0/btn");
                game.See(Ready + "stageNameTxt", "Meadow");
                Assert.True(Active(game, Ready + "timeAttackGO") && !Active(game, Ready + "targets0"));
            }
        }

        [Fact]
        public void ALimitStageShowsItsValidCells()
        {
            using (var game = World(p => { PassWorld1(p); Unlocking(p); p.ById("worlds", 2)["status"] = 2; }))
            {
                ReadyOn(game, 0, 1);
                game.See(Ready + "targetNameTxt", "Limit");
                Assert.True(Active(game, Ready + "limits1") && !Active(game, Ready + "limits2"));
            }
        }

        [Fact]
        public void ACoolingDownHeroIsSkippedWithGemsThenChosenMarkedAndRemoved()
        {
            using (var game = World(p => { for (int i = 0; i < 2; i++) p.L("worldCDHeroes").Add(new JsonObject { ["id"] = i + 1, ["updated"] = 1, ["heroId"] = GameServer.I(p.L("heroes")[i], "id"), ["endAt"] = Now(600) }); }))
            {
                ReadyOn(game, 0);
                game.Tap(Ready + "addHeroBtns0");
                var cell = Heroes + "pn/content/Container1/0/";
                game.See(cell + "cdGO/costTxt", "10");
                Assert.True(Active(game, Heroes + "lockGo"));
                game.Tap(cell + "cdGO/unlockBtn");
                game.Until(() => !Active(game, Heroes + "lockGo"), Net, "the cool-down ended");
                Assert.Equal(90, Gems(game));
                Assert.Single(game.Me().L("worldCDHeroes"));
                Assert.False(Active(game, cell + "cdGO"));
                game.Tap(Heroes + "addBtn");
                game.Until(() => Active(game, Ready + "heroGameObjects0"), Net, "the chosen hero");
                Assert.Equal(GameServer.I(game.Me().L("heroes")[0], "id"), Home<StageModel>().Hero.id);
                game.Tap(Ready + "addHeroBtns0"); // the other hero, still cooling down, now comes first
                game.Until(() => Active(game, Heroes + "pn/content/Container1/1/Using"), Net, "the chosen hero's mark");
                Assert.False(Active(game, cell + "Using"));
                game.Tap(Ready + "addHeroBtns0"); // a second tap opens a second copy, on the cooling hero
                game.Tap(Heroes + "removeBtn");
                game.Wait(3);
                Assert.Null(UnityEngine.Object.FindObjectOfType<WorldHeroSelectView>()); // no copy left open
                Assert.False(Active(game, Ready + "heroGameObjects0"));
            }
        }

        [Fact]
        public void WithoutHeroesTheHeroChoiceOpensEmpty()
        {
            using (var game = World(p => p.L("heroes").Clear()))
            {
                ReadyOn(game, 0);
                game.Tap(Ready + "addHeroBtns0");
                game.Until(() => Active(game, Heroes + "closeBtn"), Net, "the hero choice");
                game.Wait(1);
                Assert.False(Active(game, Heroes + "addBtn"));
            }
        }

        [Fact]
        public void WorldEquipmentIsPutOnAndTakenOff()
        {
            using (var game = World())
            {
                ReadyOn(game, 0);
                game.Tap(Ready + "addEquipmentBtns0");
                game.Tap("Root/Canvas/WorldEuipmentSelectPopup/addBtn");
                game.Until(() => Active(game, Ready + "equipmentImages0"), Net, "the equipment on");
                var slot = game.Me().L("worldEquipments").First(x => GameServer.I(x, "pos") == 1);
                Assert.NotNull(slot["equipment"]);
                game.Tap(Ready + "addEquipmentBtns0");
                game.Tap("Root/Canvas/WorldEuipmentSelectPopup/removeBtn");
                game.Until(() => !Active(game, Ready + "equipmentImages0"), Net, "the equipment off");
                Assert.Null(game.Me().L("worldEquipments").First(x => GameServer.I(x, "pos") == 1)["equipment"]);
            }
        }

        [Fact]
        public void AFriendsHeroIsPickedAndJoinsTheBattle()
        {
            using (var game = World())
            {
                ReadyOn(game, 0);
                game.Tap(Ready + "addHeroBtns1");
                game.See(Note + "txtContent", "Please login facebook first!");
                game.Tap(Note + "btnYes");
                var sns = Get<SNSService>();
                sns.GetFriends();
                game.Until(() => sns.isLogin, Net, "the Facebook sign-in");
                try
                {
                    var hero = Get<UserModel>().heroes[1];
                    // Ann is ready, Bob cools down a few seconds more, Cid ten minutes; 201 is a game friend the social list lacks
                    string[] ids = { "201", "202", "203", "200" }, names = { null, "Cid", "Bob", "Ann" };
                    int[] cds = { -1, 600, 4, -1 };
                    for (int i = 0; i < 4; i++)
                    {
                        if (names[i] != null) sns.friends.Insert(0, new Vo3rdUser { id = ids[i], name = names[i], picture = "" });
                        Get<UserModel>().friends.Insert(0, new VoFriend { facebookId = ids[i], cdEndAt = Now(cds[i]), profile = new VoUserProfile { level = 3 },
                            arenaHeroTeam = new System.Collections.Generic.List<VoUserHeroSlot> { new VoUserHeroSlot { pos = 1, hero = hero } } });
                    }
                    game.Tap(Ready + "addHeroBtns1");
                    var list = "Root/Canvas/FriendHeroView/list/content";
                    Func<int, string, GameObject> item = (i, part) => game.Find(list).transform.GetChild(i).Find(part).gameObject;
                    game.Until(() => Active(game, list + "/FriendHeroItem(Clone)") && item(1, "confirm").activeSelf, Net, "Bob's cool-down over");
                    var cid = item(2, "timeTxt").GetComponent<UnityEngine.UI.Text>().text;
                    game.Until(() => item(2, "timeTxt").GetComponent<UnityEngine.UI.Text>().text != cid, Net, "Cid's countdown going on");
                    game.Tap(list + "/FriendHeroItem(Clone)/confirm");
                    game.Until(() => Active(game, Ready + "heroGameObjects1"), Net, "the friend's hero");
                    Assert.Same(hero, Home<StageModel>().friendHero);
                }
                finally { Facebook.Unity.FB.LogOut(); }
            }
        }

        [Fact]
        public void TheStagesOpenOverTheWorldsRewardsAndNewStarsFlyThere()
        {
            using (var game = World())
            {
                game.Tap(Cell + "btn");
                game.See("Root/Canvas/WorldRewardView/rewardDeses0/titleTxt", "Valley spoils");
                game.Tap(Row + "0/btn");
                game.Tap(Ready + "CloseBtn");
                game.Tap(Stages + "closeBtn");
                game.Until(() => !Active(game, "Root/Canvas/WorldRewardView"), Net, "the rewards closed");
                game.Me().ById("worlds", 1)["stages"].AsArray().Add(new JsonObject { ["id"] = 1, ["stageId"] = 1, ["star"] = 3, ["status"] = 1 });
                game.LogInAgain();
                game.Tap(Cell + "btn");
                game.Until(() => Active(game, "Root/Canvas/WorldRewardView/starMoveEffect/stars2"), Net, "three stars flying");
            }
        }

        [Fact]
        public void GoNeedsAHeroThenLoadsTheBattleWithTheStage()
        {
            using (var game = World())
            {
                ReadyOn(game, 0);
                game.Tap(Ready + "goBtn");
                game.See(Note + "txtContent", "Please add heroes to you battle team.");
                game.Tap(Note + "btnYes");
                game.Tap(Ready + "addHeroBtns0");
                game.Tap(Heroes + "addBtn");
                game.Tap(Ready + "goBtn");
                game.Until(() => Active(game, "Root/Canvas/GridView"), Net, "the Battle scene");
                var battle = Get<BattleModel>();
                Assert.Equal(BattleType.World, battle.battleType);
                Assert.Equal(1, battle.stageId);
                Assert.Equal(Get<UserModel>().heroes[0].id, battle.self.heroes.Single().hero.id);
                Assert.Equal(-1, battle.opponent.heroes.Single().hero.id);
                Assert.Equal(4, game.Me().Amount(1));
                Assert.True(WorldModel.BattleId > 0);
            }
        }

        [Fact]
        public void GoWithoutHeartsOffersTheHeartShopWhichNoDeclines()
        {
            using (var game = World(p => { p.ByItem("properties", 1)["amount"] = 0; p.O("profile")["heartUpdatedAt"] = Now(600); }))
            {
                ReadyOn(game, 0);
                game.Tap(Ready + "addHeroBtns0");
                game.Tap(Heroes + "addBtn");
                game.Tap(Ready + "goBtn");
                game.See(Note + "txtContent", "Lack of heart, whether to jump to the store to buy heart?");
                game.Tap(Note + "btnNo");
                game.Until(() => !Active(game, Note + "txtContent"), Net, "the prompt closed");
                Assert.False(Active(game, "Root/Canvas/HeartShopView"));
                game.Tap(Ready + "goBtn");
                game.Tap(Note + "btnYes");
                game.Until(() => Active(game, "Root/Canvas/HeartShopView"), Net, "the heart shop");
                Assert.False(Active(game, "Root/Canvas/GridView"));
            }
        }

        [Fact]
        public void CostsOfEndingCountdownsFollowTheTimeLeft()
        {
            using (var game = World())
            {
                var user = Get<UserModel>();
                var world = Home<WorldModel>();
                user.worlds.Add(new VoUserWorld { worldId = 2, status = 1, endAt = Now(121) });
                user.gem.amount = 3;
                Assert.True(world.WorldCDFinishVerify(2)); // 121 s at 60 s a gem: 3 gems
                user.gem.amount = 2;
                Assert.False(world.WorldCDFinishVerify(2));
                var hero = user.heroes[0];
                user.worldCDHeroes.Add(new VoUserHeroCD { heroId = hero.id, endAt = Now(181) });
                Assert.False(world.HeroCDVerity(hero.id));
                var stage = Home<StageModel>();
                stage.Hero = hero;
                Assert.True(stage.IsCDHero(hero) && !stage.IsHeroEnable(hero) && !stage.IsHeroRemoveable(hero));
                Assert.Equal(hero, stage.SelectableHeroes()[0]);
            }
        }
    }
}
