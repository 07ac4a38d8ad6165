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
            Tap(game, Nav + "items4");
            Tap(game, Nav + "SubPageView/FragmentView/fragmentListView/content/FragmentItem(Clone)");
            Tap(game, "Root/Canvas/ShardDetailView/composeBtn");
            game.Until(() => Get<UserModel>().heroes.Count == 3, Net, "the new hero");
            Tap(game, "Root/Canvas/ShardDetailView/closeBtn");
        }

        /// <summary>Opens the detail of the hero at this place of the hero page (sorted by kind: Ember, Ember, Frost).</summary>
        static void OpenHero(Game game, int index)
        {
            Tap(game, Nav + "items0");
            game.Until(() => game.Find(Heroes) != null && game.Find(Heroes).transform.childCount > index, Net, "the hero list");
            Host.Program.Click(game.Find(Heroes).transform.GetChild(index).gameObject);
            game.Until(() => game.Find(Detail + "upgradeBtn") != null, Net, "the hero detail");
        }

        [Fact]
        public void TheHeroDetailShowsStatsAndSkills()
        {
            using (var game = new Game())
            {
                AtHome(game);
                OpenHero(game, 0);
                See(game, Detail + "nameTxt", "Ember");
                See(game, Detail + "levelTxt", "Lv 1/10");
                See(game, Detail + "skillTxt", "Ember Strike  Ember Guard");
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
                See(game, Detail + "levelTxt", "Lv 1/10");
            }
        }

        [Fact]
        public void FeedingAHeroLevelsItUpAndShowsTheResult()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 2);
                Tap(game, Detail + "upgradeBtn");
                Tap(game, "Root/Canvas/HeroLevelupView/pn/content/Container1/0/Select");
                See(game, "Root/Canvas/HeroLevelupView/levelnextTxt", "Lv. 2");
                See(game, "Root/Canvas/HeroLevelupView/costTxt", "x120");
                Tap(game, "Root/Canvas/HeroLevelupView/okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroLevelUpResultView") != null, Net, "the result");
                See(game, "Root/Canvas/HeroLevelUpResultView/nameTxt", "Frost");
                See(game, "Root/Canvas/HeroLevelUpResultView/hpAddTxt", "+210");
                Assert.Equal(2, Get<UserModel>().heroes.Count);
                See(game, Nav + "coinNum", "980");
            }
        }

        [Fact]
        public void FeedingACopyEvolvesTheHeroAndShowsTheEvolveResult()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 0);
                Tap(game, Detail + "upgradeBtn");
                Tap(game, "Root/Canvas/HeroLevelupView/pn/content/Container1/0/Select");
                Tap(game, "Root/Canvas/HeroLevelupView/okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroReinforceResultView") != null, Net, "the evolve result");
                See(game, "Root/Canvas/HeroReinforceResultView/lvlAddTxt", "+5");
            }
        }

        [Fact]
        public void TheEnhanceViewEvolvesWithThePickedCopy()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 0);
                Tap(game, Detail + "enhanceBtn");
                const string enhance = "Root/Canvas/HeroEnhanceView/";
                See(game, enhance + "costTxt", "x100");
                See(game, enhance + "material1AmountTxt", "3/1");
                Tap(game, enhance + "addBtn");
                game.Until(() => game.Find("Root/Canvas/HeroesView/pn/content/Container1/0") != null, Net, "the consumed-hero picker");
                var cells = game.Find("Root/Canvas/HeroesView/pn/content/Container1").transform;
                Assert.Equal(1, Enumerable.Range(0, cells.childCount).Count(i => cells.GetChild(i).gameObject.activeSelf));
                Tap(game, "Root/Canvas/HeroesView/pn/content/Container1/0/Select");
                Tap(game, "Root/Canvas/HeroesView/okBtn");
                game.Until(() => game.Find(enhance + "consumeHero") != null, Net, "the picked hero");
                Tap(game, enhance + "okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroReinforceResultView") != null, Net, "the evolve result");
                See(game, "Root/Canvas/HeroReinforceResultView/atkAddTxt", "+2");
                var hero = Get<UserModel>().heroes.Find(x => x.itemId == 20001);
                Assert.Equal(1, hero.evolveCount);
                Assert.Equal(15, hero.maxLevel);
                See(game, Nav + "coinNum", "1000");
                See(game, enhance + "material1AmountTxt", "2/2");
            }
        }

        [Fact]
        public void EvolvingWithoutAPickedCopyAsksForOne()
        {
            using (var game = new Game())
            {
                AtHome(game);
                OpenHero(game, 0);
                Tap(game, Detail + "enhanceBtn");
                Tap(game, "Root/Canvas/HeroEnhanceView/okBtn");
                game.Until(() => game.Text(Popup) == "Please select a hero.", Net, "the message");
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
                game.Until(() => game.Text(Popup) == "The consumed heroes are not exist!", Net, "the message");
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
                game.Until(() => game.Text(Popup) == "Not enough coin!", Net, "the coin message");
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
        public void EquipmentLevelsUpWithMaterialsAndShowsTheResult()
        {
            using (var game = new Game())
            {
                AtHome(game);
                Tap(game, IncubatorTests.Page + "packageBtn");
                Tap(game, "Root/Canvas/PackageView/equipmentListView/content/EquipmentItem(Clone)");
                Tap(game, "Root/Canvas/EquipmentDetailView/upgradeBtn");
                const string up = "Root/Canvas/EquipmentLevelUpView/";
                for (int i = 0; i < 5; i++) { Tap(game, up + "materialList/content/MaterialItem(Clone)/add"); game.Wait(0.2f); }
                See(game, up + "levelnextTxt", "Lv 2");
                See(game, up + "costNumTxt", "x200");
                Tap(game, up + "okBtn");
                game.Until(() => game.Find("Root/Canvas/EquipmentLevelUpResultView") != null, Net, "the result");
                See(game, "Root/Canvas/EquipmentLevelUpResultView/levelTxt", "Lv 2");
                See(game, Nav + "coinNum", "800");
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
                Tap(game, IncubatorTests.Page + "packageBtn");
                Tap(game, "Root/Canvas/PackageView/materialListView/content/MaterialItem(Clone)");
                game.Until(() => game.Find("Root/Canvas/MaterialDetailView") != null, Net, "the material detail");
                See(game, "Root/Canvas/MaterialDetailView/nameTxt", "Iron Ore");
            }
        }
    }
}
