using System.Collections.Generic;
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
            game.Click(Nav + "items4");
            game.Click(Nav + "SubPageView/FragmentView/fragmentListView/content/FragmentItem(Clone)");
            game.Click("Root/Canvas/ShardDetailView/composeBtn");
            game.Until(() => Get<UserModel>().heroes.Count == 3, what: "the new hero");
            game.Click("Root/Canvas/ShardDetailView/closeBtn");
        }

        /// <summary>Opens the detail of the hero at this place of the hero page (sorted by kind: Ember, Ember, Frost).</summary>
        static void OpenHero(Game game, int index)
        {
            game.Click(Nav + "items0");
            game.Until(() => game.Find(Heroes) != null && game.Find(Heroes).transform.childCount > index, what: "the hero list");
            Host.Program.Click(game.Find(Heroes).transform.GetChild(index).gameObject);
            game.Until(() => game.Find(Detail + "upgradeBtn") != null, what: "the hero detail");
        }

        [Fact]
        public void TheHeroDetailShowsStatsAndSkills()
        {
            using (var game = new Game())
            {
                AtHome(game);
                OpenHero(game, 0);
                Assert.Equal("Ember", game.Text(Detail + "nameTxt"));
                Assert.Equal("Lv 1/10", game.Text(Detail + "levelTxt"));
                Assert.Equal("Ember Strike  Ember Guard", game.Text(Detail + "skillTxt"));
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
                Assert.Equal("Lv 1/10", game.Text(Detail + "levelTxt"));
            }
        }

        [Fact]
        public void FeedingAHeroLevelsItUpAndShowsTheResult()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 2);
                game.Click(Detail + "upgradeBtn");
                game.Click("Root/Canvas/HeroLevelupView/pn/content/Container1/0/Select");
                Assert.Equal("Lv. 2", game.Text("Root/Canvas/HeroLevelupView/levelnextTxt"));
                Assert.Equal("x120", game.Text("Root/Canvas/HeroLevelupView/costTxt"));
                game.Click("Root/Canvas/HeroLevelupView/okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroLevelUpResultView") != null, what: "the result");
                Assert.Equal("Frost", game.Text("Root/Canvas/HeroLevelUpResultView/nameTxt"));
                Assert.Equal("+210", game.Text("Root/Canvas/HeroLevelUpResultView/hpAddTxt"));
                Assert.Equal(2, Get<UserModel>().heroes.Count);
                Assert.Equal("980", game.Text(Nav + "coinNum"));
            }
        }

        [Fact]
        public void FeedingACopyEvolvesTheHeroAndShowsTheEvolveResult()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 0);
                game.Click(Detail + "upgradeBtn");
                game.Click("Root/Canvas/HeroLevelupView/pn/content/Container1/0/Select");
                game.Click("Root/Canvas/HeroLevelupView/okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroReinforceResultView") != null, what: "the evolve result");
                Assert.Equal("+5", game.Text("Root/Canvas/HeroReinforceResultView/lvlAddTxt"));
            }
        }

        [Fact]
        public void TheEnhanceViewEvolvesWithThePickedCopy()
        {
            using (var game = new Game())
            {
                CombineEmber(game);
                OpenHero(game, 0);
                game.Click(Detail + "enhanceBtn");
                const string enhance = "Root/Canvas/HeroEnhanceView/";
                Assert.Equal("x100", game.Text(enhance + "costTxt"));
                Assert.Equal("3/1", game.Text(enhance + "material1AmountTxt"));
                game.Click(enhance + "addBtn");
                game.Until(() => game.Find("Root/Canvas/HeroesView") != null, what: "the consumed-hero picker");
                Assert.Equal(1, game.Find("Root/Canvas/HeroesView/pn/content/Container1").transform.childCount);
                game.Click("Root/Canvas/HeroesView/pn/content/Container1/0/Select");
                game.Click("Root/Canvas/HeroesView/okBtn");
                game.Until(() => game.Find(enhance + "consumeHero") != null, what: "the picked hero");
                game.Click(enhance + "okBtn");
                game.Until(() => game.Find("Root/Canvas/HeroReinforceResultView") != null, what: "the evolve result");
                Assert.Equal("+2", game.Text("Root/Canvas/HeroReinforceResultView/atkAddTxt"));
                var hero = Get<UserModel>().heroes.Find(x => x.itemId == 20001);
                Assert.Equal(1, hero.evolveCount);
                Assert.Equal(15, hero.maxLevel);
                Assert.Equal("1000", game.Text(Nav + "coinNum"));
                Assert.Equal("2/2", game.Text(enhance + "material1AmountTxt"));
            }
        }

        [Fact]
        public void EvolvingWithoutAPickedCopyAsksForOne()
        {
            using (var game = new Game())
            {
                AtHome(game);
                OpenHero(game, 0);
                game.Click(Detail + "enhanceBtn");
                game.Click("Root/Canvas/HeroEnhanceView/okBtn");
                game.Until(() => game.Text(Popup) == "Please select a hero.", what: "the message");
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
                game.Until(() => game.Text(Popup) == "The consumed heroes are not exist!", what: "the message");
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
                game.Until(() => game.Text(Popup) == "Not enough coin!", what: "the coin message");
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
                game.Click(IncubatorTests.Page + "packageBtn");
                game.Click("Root/Canvas/PackageView/equipmentListView/content/EquipmentItem(Clone)");
                game.Click("Root/Canvas/EquipmentDetailView/upgradeBtn");
                const string up = "Root/Canvas/EquipmentLevelUpView/";
                for (int i = 0; i < 5; i++) { game.Click(up + "materialList/content/MaterialItem(Clone)/add"); game.Wait(0.2f); }
                Assert.Equal("Lv 2", game.Text(up + "levelnextTxt"));
                Assert.Equal("x200", game.Text(up + "costNumTxt"));
                game.Click(up + "okBtn");
                game.Until(() => game.Find("Root/Canvas/EquipmentLevelUpResultView") != null, what: "the result");
                Assert.Equal("Lv 2", game.Text("Root/Canvas/EquipmentLevelUpResultView/levelTxt"));
                Assert.Equal("800", game.Text(Nav + "coinNum"));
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
                game.Click(IncubatorTests.Page + "packageBtn");
                game.Click("Root/Canvas/PackageView/materialListView/content/MaterialItem(Clone)");
                game.Until(() => game.Find("Root/Canvas/MaterialDetailView") != null, what: "the material detail");
                Assert.Equal("Iron Ore", game.Text("Root/Canvas/MaterialDetailView/nameTxt"));
            }
        }
    }
}
