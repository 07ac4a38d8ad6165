/*
 * Runs hero upgrades: it previews and checks level-ups, evolutions and shard combines against the
 * user's data and the config sheets, posts the chosen action to the server, and turns the reply
 * into HeroReinforcementEvent dispatches. Each Verify method checks in a fixed order and
 * dispatches a notification at its first failure. The action methods post without any checks of
 * their own. TryStrengthen, TryEvolve and TryCombine return the previews that the Verify methods
 * rely on.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using LitJson;
using UnityEngine;
namespace Beast.Reinforcement {
  public class HeroReinforcementModel : HttpModel {

    [Inject]
    public UserModel user { get; set; }

    [Inject]
    public CfgService cfg { get; set; }

    public int SelectedHeroId { get; set; }

    /// <summary>
    /// Looks the hero up in user.heroes on every read instead of caching it.
    /// </summary>
    public VoUserHero SelectedHero { get { return user.heroes.IdOf(SelectedHeroId); } }

    public VoUserHero HeroDataBefore { get; set; }

    /// <summary>
    /// A consumed hero of the same item as the target counts as one more evolution and adds the
    /// cost of that step. Any other consumed hero is converted to exp and cost. The summed exp
    /// gives the projected level and progress. Attack and hp are then computed for that level, plus
    /// the evolution bonus for the total evolution count.
    /// </summary>
    public HeroStrengthenResult TryStrengthen(int id, List<int> consumeHeroIds) {
      HeroStrengthenResult ret = new HeroStrengthenResult();
      VoUserHero targetHero = user.heroes.IdOf(id);
      int addLevel = CfgService._sheets.TbConfig.Find(x => x.key == "HERO_MAX_LEVEL_INCREASE").value;
      int evolveTime = 0;
      consumeHeroIds.ForEach(x => {
        VoUserHero hero = user.heroes.IdOf(x);
        if (hero.itemId == targetHero.itemId) {//进化齿轮
          int addNum = targetHero.maxLevel + addLevel;
          XlsHeroEvolve _evolveData = CfgService._sheets.TbHeroEvolve.Of(targetHero.itemId);
          // Passing evolveCount + evolveTime prices each duplicate as the next step: with
          // evolveCount 1 and two duplicates, the steps for times 1 and 2 are added.
          ret.costCount += TryEvolve(targetHero.id, targetHero.evolveCount + evolveTime).costItemCount;
          // The pre-increment stores the updated count, so after the loop evolveTime equals the
          // number of duplicates.
          ret.evolveTime = ++evolveTime;
        } else {
          int count = 0;
          int exp = 0;
          if (hero != null) {
            hero.TryConvert2Exp(out count, out exp);
            ret.costCount += count;
            ret.expGet += exp;
          }
        }
      });
      int level = 0;
      float progress = 0f;
      targetHero.TryLevelUp(ret.expGet, out level, out progress);
      ret.level = level;
      ret.progress = progress;
      int plusAtk = 0;
      int plusHp = 0;
      XlsHeroEvolve evolveData = CfgService._sheets.TbHeroEvolve.Of(targetHero.itemId);
      // The bonus follows the total evolution count after this strengthen: evolveCount 2 plus one
      // duplicate selects case 3. A total of 0, or one above 5, matches no case and adds no bonus.
      switch (ret.evolveTime + targetHero.evolveCount) {
        case 1:
          plusHp = evolveData.plusHpOne;
          plusAtk = evolveData.plusAtkOne;
          break;
        case 2:
          plusHp = evolveData.plusHpTwo;
          plusAtk = evolveData.plusAtkTwo;
          break;
        case 3:
          plusHp = evolveData.plusHpThree;
          plusAtk = evolveData.plusAtkThree;
          break;
        case 4:
          plusHp = evolveData.plusHpFour;
          plusAtk = evolveData.plusAtkFour;
          break;
        case 5:
          plusHp = evolveData.plusHpFive;
          plusAtk = evolveData.plusAtkFive;
          break;
      }
      ret.nextAtk = level2Atk(targetHero, ret.level) + plusAtk;
      ret.nextHp = Level2Hp(targetHero, ret.level) + plusHp;
      return ret;
    }

    public int Level2Hp(VoUserHero hero, int level) {
      XlsHero xlsHero = CfgService._sheets.TbHero.Find(x => x.id == hero.itemId);
      Debug.Log("hpbase" + xlsHero.hpBase);
      // Level 1 uses the base values, and each level above it adds one increase step. Hp comes
      // from the product of these hp and attack values plus a seed term, then scaled and truncated
      // to int.
      double hpBase = xlsHero.hpBase + xlsHero.hpIncrease * (level - 1);
      double atkBase = xlsHero.atkBase + xlsHero.atkIncrease * (level - 1);
      double hpSeed = xlsHero.hpBaseSeed * xlsHero.atkBase;
      double hp = (hpBase * atkBase + hpSeed) * 466 / 3000000000d;
      Debug.Log("hp" + hp);
      return (int)hp;
    }

    public int level2Atk(VoUserHero hero, int level) {
      XlsHero xlsHero = CfgService._sheets.TbHero.Find(x => x.id == hero.itemId);
      // Integer division truncates: atkBase 50000, atkIncrease 2000 and atkBaseSeed 0 at level 3
      // give 54000 / 10000 = 5.
      return (xlsHero.atkBase + xlsHero.atkIncrease * (level - 1) + xlsHero.atkBaseSeed) / 10000;
    }

    /// <summary>
    /// Stops at the first failure: the target must exist, every consumed hero must exist, the
    /// target must be below max level, and the coin must cover the TryStrengthen cost. The
    /// existence checks come first because TryStrengthen looks up every consumed hero.
    /// </summary>
    public bool LevelUpVerify(int id, List<int> consumeHeroIds) {
      if (!user.heroes.HasId(id)) {
        dispatcher.Dispatch(GlobalEvent.Notification, "This hero is not exist!");
        return false;
      }
      for (int i = 0; i < consumeHeroIds.Count; i++)
      {
         VoUserHero x=user.heroes.Find(h => h.id == consumeHeroIds[i]);
         if (x == null)
         {
           dispatcher.Dispatch(GlobalEvent.Notification, "The consumed heroes are not exist!");
           return false;
         }
      }
      if (user.heroes.IdOf(id).IsMaxLevel()) {
        dispatcher.Dispatch(GlobalEvent.Notification, "This hero has reached the max level!");
        return false;
      }
      HeroStrengthenResult result = TryStrengthen(id, consumeHeroIds);
      if (!user.coin.Enough(result.costCount)) {
        dispatcher.Dispatch(GlobalEvent.Notification, "Not enough coin!");
        return false;
      }
      return true;
    }

    public void LevelUp(int id, List<int> consumeHeroIds) {
      List<string> ids = new List<string>();
      consumeHeroIds.ForEach(x => ids.Add(x.ToString()));
      // The consumed ids go out as one comma-separated field, so [4, 9] becomes "4,9".
      var form = new WWWForm()
      .Add("hero_id", id)
      .Add("consumed_id_list", string.Join(",", ids.ToArray()));
      http.Post("03001", form, false).Success(OnLevelUp);
    }

    private void OnLevelUp(JsonData data) {
      if (Success(data)) {
        JsonData resData = ResDisplay(data);
        // The reply's isEvolved flag decides whether an evolution event or a plain level-up event
        // is dispatched.
        if ((bool)resData["isEvolved"]) {
          Debug.Log("Evolve Success....");
          dispatcher.Dispatch(HeroReinforcementEvent.EvolveSuccess);
        } else {
          Debug.Log("Level up success...");
          dispatcher.Dispatch(HeroReinforcementEvent.LevelUpSuccess);
        }
      } else {
        int resCode = ResCode(data);
        dispatcher.Dispatch(HeroReinforcementEvent.LevelUpFailed);
        dispatcher.Dispatch(GlobalEvent.Notification, "Hero strengthen failed.");
        Debug.Log("升级失败");
      }
    }

    /// <summary>
    /// A missing hero, a hero consuming itself, or a consumed hero of another item is rejected with
    /// one shared notification. After that, the next step at the hero's current evolveCount must be
    /// valid and affordable.
    /// </summary>
    public bool EvolveVerify(int id, int consumeHeroId) {
      VoUserHero hero = user.heroes.IdOf(id);
      VoUserHero consumed = user.heroes.IdOf(consumeHeroId);
      if (hero == null || consumed == null || consumed.id == id || consumed.itemId != hero.itemId) {
        dispatcher.Dispatch(GlobalEvent.Notification, "The consumed heroes are not exist!");
        return false;
      }
      HeroEvolveResult result = TryEvolve(id, hero.evolveCount);
      if (!result.isValid) {
        dispatcher.Dispatch(GlobalEvent.Notification, "This hero can not continue to evolve!");
        return false;
      }
      if (!user.coin.Enough(result.costItemCount)) {
        dispatcher.Dispatch(GlobalEvent.Notification, "Not enough coin!");
        return false;
      }
      return true;
    }

    public void Evolve(int id, int consumeHeroId) {
      var form = new WWWForm()
      .Add("hero_id", id)
      .Add("consumed_id", consumeHeroId);
      http.Post("03002", form, false).Success(OnEvolve);
    }

    /// <summary>
    /// Reads the cost and materials of evolution step times (0 for the first up to 4 for the fifth)
    /// for the hero's item. For any other times, those fields keep the values the new result was
    /// built with.
    /// </summary>
    public HeroEvolveResult TryEvolve(int id, int times) {
      VoUserHero hero = user.heroes.IdOf(id);
      HeroEvolveResult result = new HeroEvolveResult();
      XlsHeroEvolve evolveData = cfg.sheets.TbHeroEvolve.Of(hero.itemId);
      if (evolveData != null) {
        result.isValid = true;
        result.heroItemId = hero.itemId;
        result.heroItemCount = evolveData.heroOneselfNumber;
        switch (times) {
          case 0:
            result.costItemId = evolveData.heroEvoFirstconsume;
            result.costItemCount = evolveData.firstconnum;
            result.material1 = evolveData.heroEvoFirstid1;
            result.material1Count = evolveData.firstid1num;
            result.material2 = evolveData.heroEvoFirstid2;
            result.material2Count = evolveData.firstid2num;
            break;
          case 1:
            result.costItemId = evolveData.heroEvoSecondconsume;
            result.costItemCount = evolveData.secondconnum;
            result.material1 = evolveData.heroEvoSecondid1;
            result.material1Count = evolveData.secondid1num;
            result.material2 = evolveData.heroEvoSecondid2;
            result.material2Count = evolveData.secondid2num;
            break;
          case 2:
            result.costItemId = evolveData.heroEvoThirdconsume;
            result.costItemCount = evolveData.thirdconnum;
            result.material1 = evolveData.heroEvoThirdid1;
            result.material1Count = evolveData.thirdid1num;
            result.material2 = evolveData.heroEvoThirdid2;
            result.material2Count = evolveData.thirdid2num;
            break;
          case 3:
            result.costItemId = evolveData.heroEvoFourthconsume;
            result.costItemCount = evolveData.fourthconnum;
            result.material1 = evolveData.heroEvoFourthid1;
            result.material1Count = evolveData.fourthid1num;
            result.material2 = evolveData.heroEvoFourthid2;
            result.material2Count = evolveData.fourthid2num;
            break;
          case 4:
            result.costItemId = evolveData.heroEvoFifthconsume;
            result.costItemCount = evolveData.fifthconnum;
            result.material1 = evolveData.heroEvoFifthid1;
            result.material1Count = evolveData.fifthid1num;
            result.material2 = evolveData.heroEvoFifthid2;
            result.material2Count = evolveData.fifthid2num;
            break;
        }
        // This replaces the earlier true, so a step whose cost item or either material is not
        // above 0 in the config is invalid.
        result.isValid = result.costItemId > 0 && result.material1 > 0 && result.material2 > 0;
      }
      return result;
    }

    private void OnEvolve(JsonData data) {
      if (Success(data)) {
        JsonData resData = ResDisplay(data);
        dispatcher.Dispatch(HeroReinforcementEvent.EvolveSuccess);
      } else {
        int resCode = ResCode(data);
        dispatcher.Dispatch(HeroReinforcementEvent.EvolveFailed);
        dispatcher.Dispatch(GlobalEvent.Notification, "Hero evolve failed.");
        Debug.Log("升级失败");
      }
    }

    public void Combine(int heroShardId) {
      var form = new WWWForm()
      .Add("shard_id", heroShardId);
      http.Post("03004", form, false).Success(OnCombineSuccess);
    }

    private void OnCombineSuccess(JsonData res) {
      if (Success(res)) {
        dispatcher.Dispatch(HeroReinforcementEvent.CombineSuccess, ResDisplay(res));
      } else {
        dispatcher.Dispatch(HeroReinforcementEvent.CombineFailed);
        dispatcher.Dispatch(GlobalEvent.Notification, "Combine failed.");
      }
    }

    /// <summary>
    /// The null check runs first, so the -1 that TryCombine returns for a missing shard is never
    /// compared with the amount.
    /// </summary>
    public bool CombineVerify(int id) {
      VoUserHeroShard shard = user.shards.ItemIdOf(id);
      if (shard != null && shard.amount >= TryCombine(id)) {
        return true;
      }
      dispatcher.Dispatch(GlobalEvent.Notification, "Shard is not enough!");
      return false;
    }

    /// <summary>
    /// Returns the shard count the next combine needs, taken from the synthesis row keyed by the
    /// shard's star and combinedCount + 1; a shard combined twice reads the row for the third
    /// combine. Returns -1 when the user holds no shard with this item id.
    /// </summary>
    public int TryCombine(int id) {
      VoUserHeroShard shard = user.shards.ItemIdOf(id);
      if (shard != null) {
        XlsShard shardData = cfg.sheets.TbShard.Of(shard.itemId);
        XlsHeroSynthesis heroSynthesisData = cfg.sheets.TbHeroSynthesis.Of(shardData.star, shard.combinedCount + 1);
        return heroSynthesisData.combineNum;
      }
      return -1;
    }
  }
}
