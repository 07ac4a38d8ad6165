// Stand-in for the game's server: hero strengthening (exp from consumed heroes, evolution from a
// consumed copy), shard combining, and equipment level-up, computed as the client previews them.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace BeastServer
{
	public partial class GameServer
	{
		private static readonly string[] STEP = { "First", "Second", "Third", "Fourth", "Fifth" };

		private void RegisterHeroes()
		{
			On("03001", c =>
			{
				var hero = c.P.ById("heroes", c.Int("hero_id"));
				if (hero == null) throw new Fail(5, "no such hero");
				var consumed = c.Ints("consumed_id_list").Distinct().Select(id => c.P.ById("heroes", id)).ToList();
				if (consumed.Count == 0 || consumed.Any(x => x == null || x == hero)) throw new Fail(5, "bad consumed heroes");
				int exp = 0, evolved = 0;
				foreach (var h in consumed)
				{
					if (I(h, "itemId") == I(hero, "itemId"))
					{
						Evolve(c, hero);
						evolved++;
					}
					else
					{
						var syn = Row("TbHeroSynthesis", "star", I(h, "star"));
						if (syn == null) continue;
						exp += I(syn, "expConsumed");
						Spend(c, 3, (int)(I(syn, "expConsumed") * ((float)I(syn, "heroGoldportion") / I(syn, "heroExpportion"))));
					}
					Consume(c, h);
				}
				if (exp == 0 && evolved == 0) throw new Fail(6, "nothing to gain");
				if (evolved == 0 && I(hero, "level") >= I(hero, "maxLevel")) throw new Fail(6, "hero at max level");
				HeroExp(hero, exp);
				Put(c, "heroes", hero);
				SyncSlots(c, hero);
				c.Display["isEvolved"] = evolved > 0;
				return 0;
			});
			On("03002", c =>
			{
				var hero = c.P.ById("heroes", c.Int("hero_id"));
				var h = c.P.ById("heroes", c.Int("consumed_id"));
				if (hero == null || h == null || h == hero || I(h, "itemId") != I(hero, "itemId")) throw new Fail(5, "bad consumed hero");
				Evolve(c, hero);
				Consume(c, h);
				HeroExp(hero, 0);
				Put(c, "heroes", hero);
				SyncSlots(c, hero);
				return 0;
			});
			On("03004", c =>
			{
				int itemId = c.Int("shard_id");
				var shard = c.P.ByItem("shards", itemId);
				var row = Row("TbShard", "id", itemId);
				if (shard == null || row == null) throw new Fail(5, "no such shard");
				var syn = Tb("TbHeroSynthesis").LastOrDefault(x => I(x, "star") == I(row, "star") && I(x, "combineCounter") <= I(shard, "combinedCount") + 1);
				if (syn == null || I(shard, "amount") < I(syn, "combineNum")) throw new Fail(3, "not enough shards");
				shard["amount"] = I(shard, "amount") - I(syn, "combineNum");
				shard["combinedCount"] = I(shard, "combinedCount") + 1;
				Put(c, "shards", shard);
				var hero = NewHero(I(row, "dstId"));
				Put(c, "heroes", hero);
				c.Display["hero"] = hero.DeepClone();
				return 0;
			});
			On("04001", c =>
			{
				var eq = c.P.ById("equipments", c.Int("equipment_id"));
				if (eq == null) throw new Fail(5, "no such equipment");
				var ids = c.Ints("material_id_list");
				var nums = c.Ints("amount_list");
				if (ids.Count != nums.Count || ids.Count == 0) throw new Fail(2, "bad material lists");
				int grade = I(Row("TbEquipment", "id", I(eq, "itemId")), "equipmentGradeNumber");
				var rows = Tb("TbEquipmentLevelUpgrade").Where(x => I(x, "id") == grade).OrderBy(x => I(x, "equipmentGrade")).ToList();
				int gain = 0;
				for (int i = 0; i < ids.Count; i++)
				{
					var m = c.P.ById("equipmentUpgradeMaterials", ids[i]);
					if (m == null || nums[i] <= 0 || I(m, "amount") < nums[i]) throw new Fail(3, "not enough material");
					gain += nums[i] * I(Row("TbMaterial", "id", I(m, "itemId")), "materialExp");
					m["amount"] = I(m, "amount") - nums[i];
					Put(c, "equipmentUpgradeMaterials", m, I(m, "amount") == 0);
				}
				int from = I(eq, "exp"), lvCur = I(eq, "level");
				var max = rows.LastOrDefault(x => I(x, "equipmentGrade") <= I(eq, "maxLevel"));
				if (max == null || lvCur >= I(eq, "maxLevel")) throw new Fail(6, "equipment at max level");
				int total = Math.Min(from + gain, I(max, "equipmentExpEnd"));
				var at = rows.FirstOrDefault(x => I(x, "equipmentExpStart") <= total && total < I(x, "equipmentExpEnd")) ?? max;
				int cost = 0, costId = 3;
				foreach (var r in rows.Where(x => I(x, "equipmentGrade") >= lvCur && I(x, "equipmentGrade") <= I(at, "equipmentGrade")))
				{
					cost += (Math.Min(I(r, "equipmentExpEnd"), total) - Math.Max(I(r, "equipmentExpStart"), from)) * (I(r, "equipmentExpportion") / Math.Max(1, I(r, "equipmentGoldportion")));
					costId = I(r, "equipmentConsumeid");
				}
				Spend(c, costId, cost);
				eq["exp"] = total;
				eq["level"] = Math.Min(I(at, "equipmentGrade"), I(eq, "maxLevel"));
				Put(c, "equipments", eq);
				SyncEquipSlots(c, eq);
				return 0;
			});
		}

		/// <summary>One evolution step: its coins and materials spent, the level cap raised.</summary>
		private void Evolve(Ctx c, JsonObject hero)
		{
			int n = I(hero, "evolveCount");
			var ev = Row("TbHeroEvolve", "id", I(hero, "itemId"));
			if (ev == null || n >= 5) throw new Fail(6, "hero cannot evolve");
			var s = STEP[n].ToLower();
			Spend(c, I(ev, "heroEvo" + STEP[n] + "consume"), I(ev, s + "connum"));
			UseMaterial(c, I(ev, "heroEvo" + STEP[n] + "id1"), I(ev, s + "id1num"));
			UseMaterial(c, I(ev, "heroEvo" + STEP[n] + "id2"), I(ev, s + "id2num"));
			hero["evolveCount"] = n + 1;
			hero["maxLevel"] = I(hero, "maxLevel") + Conf("HERO_MAX_LEVEL_INCREASE", 5);
		}

		/// <summary>A consumed hero leaves the team slots and the hero list (updated 0).</summary>
		private void Consume(Ctx c, JsonObject h)
		{
			foreach (var s in c.P.L("arenaHeroTeam").Select(x => x.AsObject()).Where(x => x["hero"] != null && I(x["hero"], "id") == I(h, "id")).ToList())
			{
				s["hero"] = null;
				Put(c, "arenaHeroTeam", s);
			}
			Put(c, "heroes", h, true);
		}

		private void UseMaterial(Ctx c, int itemId, int amount)
		{
			if (itemId <= 0 || amount <= 0) return;
			var m = c.P.ByItem("heroEvolveMaterials", itemId);
			if (m == null || I(m, "amount") < amount) throw new Fail(3, "not enough material " + itemId);
			m["amount"] = I(m, "amount") - amount;
			Put(c, "heroEvolveMaterials", m, I(m, "amount") == 0);
		}
	}
}
