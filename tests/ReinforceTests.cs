using System.Collections.Generic;
using System.Linq;
using Beast.Common;
using Beast.Data;
using Beast.Reinforcement;
using UnityEngine;
using Xunit;
using static Beast.Tests.IncubatorTests;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class ReinforceTests
    {
        const string Nav = "Root/Canvas/HomeCommonView/";
        const string Heroes = Nav + "SubPageView/HeroView/heroListView/content";
        const string Detail = "Root/Canvas/HeroDetailView/";
        const string Popup = "Root/Canvas/GlobalNotificationPopup/txtContent";

        /// <summary>Hatches the first egg (10 Ember shards) and combines them from the shards page: a third hero, free of the team.</summary>
        static void CombineEmber(Game game)
        {
            AtHome(game);
            HatchFirstEgg(game);
            game.Tap(Nav + "items4");
            game.Tap(Nav + "SubPageView/FragmentView/fragmentListView/content/FragmentItem(Clone)");
            game.Tap("Root/Canvas/ShardDetailView/composeGO/composeBtn");
            game.Until(() => Get<UserModel>().heroes.Count == 3, Game.Net, "the new hero");
            game.Tap("Root/Canvas/ShardDetailView/closeBtn");
        }

        /// <summary>Opens the detail of the hero at this place of the hero page (sorted by kind: Ember, Ember, Frost).</summary>
        static void OpenHero(Game game, int index)
        {
            game.Tap(Nav + "items0");
            game.Until(() => game.Find(Heroes) != null && game.Find(Heroes).transform.childCount > index, Game.Net, "the hero list");
            Host.Program.Click(game.Find(Heroes).transform.GetChild(index).gameObject);
            game.Until(() => game.Find(Detail + "upgradeBtn") != null, Game.Net, "the hero detail");
        }

        [Fact]
        public void TheHeroDetailShowsStatsAndSkills()
        {
            using (var game = new Game())
            {
                AtHome(game);
                OpenHero(game, 0);
                game.See(Detail + "nameTxt", "Ember");
                game.See(Detail + "levelTxt", "Lv 1/10");
                game.See(Detail + "skillTxt", "Ember Strike  Ember Guard");
            }
        }

        [Fact]
        public void CombiningShardsFromTheShardsPageGivesAHero()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 1);
                Assert.Equal(3, game.Find(Heroes).transform.childCount);
                game.See(Detail + "levelTxt", "Lv 1/10");
            }
        }

        [Fact]
        public void FeedingAHeroLevelsItUpAndShowsTheResult()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 2);
                game.Tap(Detail + "upgradeBtn");
                game.Tap("Root/Canvas/HeroLevelupView/pn/content/Container1/0/Select");
                game.See("Root/Canvas/HeroLevelupView/levelnextTxt", "Lv. 2");
                game.See("Root/Canvas/HeroLevelupView/costTxt", "x120");
                game.Tap("Root/Canvas/HeroLevelupView/okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroLevelUpResultView") != null, Game.Net, "the result");
                game.See("Root/Canvas/HeroLevelUpResultView/nameTxt", "Frost");
                game.See("Root/Canvas/HeroLevelUpResultView/hpAddTxt", "+210");
                Assert.Equal(2, Get<UserModel>().heroes.Count);
                game.See(Nav + "coinNum", "980");
            }
        }

        [Fact]
        public void FeedingACopyEvolvesTheHeroAndShowsTheEvolveResult()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 0);
                game.Tap(Detail + "upgradeBtn");
                game.Tap("Root/Canvas/HeroLevelupView/pn/content/Container1/0/Select");
                game.Tap("Root/Canvas/HeroLevelupView/okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroReinforceResultView") != null, Game.Net, "the evolve result");
                game.See("Root/Canvas/HeroReinforceResultView/lvlAddTxt", "+5");
            }
        }

        [Fact]
        public void TheEnhanceViewEvolvesWithThePickedCopy()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 0);
                game.Tap(Detail + "enhanceBtn");
                const string enhance = "Root/Canvas/HeroEnhanceView/";
                game.See(enhance + "costTxt", "x100");
                game.See(enhance + "material1AmountTxt", "3/1");
                game.Tap(enhance + "addBtn");
                game.Until(() => game.Find("Root/Canvas/HeroesView/pn/content/Container1/0") != null, Game.Net, "the consumed-hero picker");
                var cells = game.Find("Root/Canvas/HeroesView/pn/content/Container1").transform;
                Assert.Equal(1, Enumerable.Range(0, cells.childCount).Count(i => cells.GetChild(i).gameObject.activeSelf));
                game.Tap("Root/Canvas/HeroesView/pn/content/Container1/0/Select");
                game.Tap("Root/Canvas/HeroesView/okBtn");
                game.Until(() => game.Find(enhance + "consumeHero") != null, Game.Net, "the picked hero");
                game.Tap(enhance + "okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroReinforceResultView") != null, Game.Net, "the evolve result");
                game.See("Root/Canvas/HeroReinforceResultView/atkAddTxt", "+2");
                var hero = Get<UserModel>().heroes.Find(x => x.itemId == 20001);
                Assert.Equal(1, hero.evolveCount);
                Assert.Equal(15, hero.maxLevel);
                game.See(Nav + "coinNum", "1000");
                game.See(enhance + "material1AmountTxt", "2/2");
            }
        }

        [Fact]
        public void AnEvolvedHeroPaysAndNeedsItsNextStage()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                var embers = Get<UserModel>().heroes.FindAll(x => x.itemId == 20001);
                embers.ForEach(x => x.evolveCount = 1);
                OpenHero(game, 0);
                game.Tap(Detail + "upgradeBtn");
                game.Tap("Root/Canvas/HeroLevelupView/pn/content/Container1/0/Select");
                game.See("Root/Canvas/HeroLevelupView/costTxt", "x200");
                var row = Get<CfgService>().sheets.TbHeroEvolve.Of(20001);
                row.heroEvoSecondid1 = row.heroEvoFifthid1 = 70002;
                row.heroEvoSecondid2 = 70001;
                row.thirdid1num = 7;
                var model = Get<HeroReinforcementModel>();
                Assert.Equal(70002, model.TryEvolve(embers[0].id, 1).material1);
                Assert.Equal(70001, model.TryEvolve(embers[0].id, 1).material2);
                Assert.Equal(7, model.TryEvolve(embers[0].id, 2).material1Count);
                Assert.Equal(70002, model.TryEvolve(embers[0].id, 4).material1);
            }
        }

        [Fact]
        public void EvolvingWithoutAPickedCopyAsksForOne()
        {
            using (var game = new Game())
            {
                AtHome(game);
                OpenHero(game, 0);
                game.Tap(Detail + "enhanceBtn");
                game.Tap("Root/Canvas/HeroEnhanceView/okBtn");
                game.Until(() => game.Text(Popup) == "Please select a hero.", Game.Net, "the message");
            }
        }

        [Fact]
        public void TheEvolveCheckRefusesAHeroOfAnotherKind()
        {
            using (var game = new Game())
            {
                AtHome(game);
                var heroes = Get<UserModel>().heroes;
                Get<HeroReinforcementModel>().dispatcher.Dispatch(HeroReinforcementEvent.Evolve, new HeroEvolveData { heroId = heroes[0].id, consuemHeroId = heroes[1].id });
                game.Until(() => game.Text(Popup) == "The consumed heroes are not exist!", Game.Net, "the message");
                Assert.Equal(0, Get<UserModel>().heroes[0].evolveCount);
            }
        }

        [Fact]
        public void LevelUpIsRefusedAtMaxLevelAndWithTooFewCoins()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                var model = Get<HeroReinforcementModel>();
                var user = Get<UserModel>();
                var frost = user.heroes.Find(x => x.itemId == 20002);
                var fodder = new List<int> { user.heroes[user.heroes.Count - 1].id };
                user.coin.amount = 119;
                Assert.False(model.LevelUpVerify(frost.id, fodder));
                game.Until(() => game.Text(Popup) == "Not enough coin!", Game.Net, "the coin message");
                user.coin.amount = 120;
                Assert.True(model.LevelUpVerify(frost.id, fodder));
                frost.level = frost.maxLevel;
                Assert.False(model.LevelUpVerify(frost.id, fodder));
            }
        }

        [Fact]
        public void HeroExpRulesCapAtTheMaxLevel()
        {
            using (var game = new Game())
            {
                AtHome(game);
                var hero = new VoUserHero { star = 1, exp = 0, level = 1, maxLevel = 10 };
                int level, cost, exp;
                float progress;
                hero.TryLevelUp(50, out level, out progress);
                Assert.Equal(1, level);
                hero.TryLevelUp(60, out level, out progress);
                Assert.Equal(2, level);
                Assert.Equal(0.1f, progress, 3);
                hero.TryLevelUp(1000000, out level, out progress);
                Assert.Equal(10, level);
                Assert.Equal(1f, progress);
                hero.TryConvert2Exp(out cost, out exp);
                Assert.Equal(120, cost);
                Assert.Equal(60, exp);
            }
        }

        [Fact]
        public void TheCombineCheckWantsEnoughShards()
        {
            using (var game = new Game())
            {
                AtHome(game);
                HatchFirstEgg(game);
                var model = Get<HeroReinforcementModel>();
                var shard = Get<UserModel>().shards.Find(x => x.itemId == 10001);
                Assert.True(model.CombineVerify(10001));
                shard.amount = 9;
                Assert.False(model.CombineVerify(10001));
                Assert.False(model.CombineVerify(10002));
            }
        }

        [Fact]
        public void ComposingAShardNoLongerOwnedSaysNotEnough()
        {
            using (var game = new Game())
            {
                AtHome(game);
                HatchFirstEgg(game);
                game.Tap(Nav + "items4");
                game.Tap(Nav + "SubPageView/FragmentView/fragmentListView/content/FragmentItem(Clone)");
                Get<UserModel>().shards.RemoveAll(x => x.itemId == 10001);
                game.Tap("Root/Canvas/ShardDetailView/composeGO/composeBtn");
                game.Until(() => game.Text(Popup) == "Shard not enough!", Game.Net, "the message");
            }
        }

        [Fact]
        public void EquipmentLevelsUpWithMaterialsAndShowsTheResult()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Tap(IncubatorTests.Page + "packageBtn");
                game.Tap("Root/Canvas/PackageView/equipmentListView/content/EquipmentItem(Clone)");
                game.Tap("Root/Canvas/EquipmentDetailView/upgradeBtn");
                const string up = "Root/Canvas/EquipmentLevelUpView/";
                for (int i = 0; i < 5; i++) { game.Tap(up + "materialList/content/MaterialItem(Clone)/add"); game.Wait(0.2f); }
                game.See(up + "levelnextTxt", "Lv 2");
                game.See(up + "costNumTxt", "x200");
                game.Tap(up + "okBtn");
                game.Until(() => game.Find("Root/Canvas/EquipmentLevelUpResultView") != null, Game.Net, "the result");
                game.See("Root/Canvas/EquipmentLevelUpResultView/levelTxt", "Lv 2");
                game.See(Nav + "coinNum", "800");
            }
        }

        [Fact]
        public void TheEquipmentPreviewStopsAtTheMaxLevel()
        {
            using (var game = new Game())
            {
                AtHome(game);
                var user = Get<UserModel>();
                var ore = user.equipmentUpgradeMaterials.Find(x => x.itemId == 90001).id;
                var result = Get<EquipmentReinforcementModel>().TryLevelUp(user.equipments[0].id, new List<int> { ore }, new List<int> { 100 });
                Assert.Equal(5, result.level);
                Assert.Equal(2000, result.costItemCount);
                Assert.Equal(3, result.costItemId);
            }
        }

        [Fact]
        public void TheBagShowsAMaterialsDetail()
        {
            using (var game = new Game())
            {
                AtHome(game);
                game.Tap(IncubatorTests.Page + "packageBtn");
                game.Tap("Root/Canvas/PackageView/materialListView/content/MaterialItem(Clone)");
                game.Until(() => game.Find("Root/Canvas/MaterialDetailView") != null, Game.Net, "the material detail");
                game.See("Root/Canvas/MaterialDetailView/nameTxt", "Iron Ore");
                Assert.Single(Get<UserModel>().equipmentUpgradeMaterials);
            }
        }
    }
}
