// Stand-in for the game's server: worlds and their stages, world battles and their settlement, hero
// cool-downs, and the arena/world team and equipment slots.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace BeastServer
{
	public partial class GameServer
	{
		private void RegisterWorld()
		{
			On("08001", c =>
			{
				int id = c.Int("world_id");
				var row = Row("TbWorld", "id", id);
				if (row == null) throw new Fail(5, "no such world");
				var prev = c.P.ById("worlds", id - 1);
				bool open = id == 1 || I(row, "open") == 1 || (prev != null && I(prev, "status") == 3);
				var w = c.P.ById("worlds", id);
				if (!open || (w != null && I(w, "status") > 0)) throw new Fail(6, "world not unlockable");
				w = w ?? new JsonObject { ["id"] = id, ["worldId"] = id, ["stages"] = new JsonArray(), ["inviteFriends"] = new JsonArray() };
				w["status"] = I(row, "unlockTime") > 0 ? 1 : 2;
				w["endAt"] = Now(I(row, "unlockTime"));
				Put(c, "worlds", w);
				return 0;
			});
			On("08005", c =>
			{
				int id = c.Int("world_id");
				var w = c.P.ById("worlds", id);
				if (w == null || I(w, "status") != 1) throw new Fail(6, "world not unlocking");
				Spend(c, 2, (int)Math.Ceiling((double)SecondsLeft(w, "endAt") / Math.Max(1, I(Row("TbWorld", "id", id), "unlockTimeProportion"))));
				w["status"] = 2;
				Put(c, "worlds", w);
				return 0;
			});
			On("08006", c =>
			{
				var w = c.P.ById("worlds", c.Int("world_id"));
				if (w == null) throw new Fail(5, "no such world");
				var inv = w["inviteFriends"].AsArray();
				foreach (var fb in c.Str("facebook_id").Split(','))
					if (fb.Length > 0 && inv.All(x => (string)x["facebookId"] != fb)) inv.Add(new JsonObject { ["facebookId"] = fb, ["status"] = 0 });
				Put(c, "worlds", w);
				return 0;
			});
			On("00006", c => { AddEnergy(c, c.Int("energy")); return 0; });
			On("08002", c =>
			{
				int stageId = c.Int("stage_id"), heroId = c.Int("hero_id");
				var ws = Row("TbWorldStage", "stageId", stageId);
				if (ws == null || Row("TbStage", "id", stageId) == null) throw new Fail(5, "no such stage");
				UnlockDue(c);
				var w = c.P.ById("worlds", I(ws, "worldId"));
				if (I(ws, "worldId") != 1 && (w == null || I(w, "status") < 2)) throw new Fail(6, "world locked");
				if (c.P.ById("heroes", heroId) == null) throw new Fail(5, "no such hero");
				var cd = c.P.L("worldCDHeroes").FirstOrDefault(x => I(x, "heroId") == heroId);
				if (cd != null && SecondsLeft(cd, "endAt") > 0) throw new Fail(7, "hero cooling down");
				RegenHearts(c);
				Spend(c, 1, 1);
				int battleId = c.P.NextId++;
				c.P.Battles[battleId] = new JsonObject { ["type"] = "world", ["stageId"] = stageId, ["heroId"] = heroId, ["assistHeroId"] = c.Opt("assist_hero_id", -1) };
				c.Display["battleId"] = battleId;
				return 0;
			});
			On("08003", c =>
			{
				var b = Battle(c, "world");
				int stageId = I(b, "stageId");
				var stage = Row("TbStage", "id", stageId);
				bool win = Win(c);
				int spend = c.Opt("spend_time", 0), limit = Math.Max(1, I(stage, "stageTimeLimit"));
				int star = !win ? 0 : spend * 3 <= limit ? 3 : spend * 3 <= limit * 2 ? 2 : 1;
				var awards = new JsonArray();
				var expHeroes = new JsonArray();
				int exp = 0;
				if (win)
				{
					int worldId = I(Row("TbWorldStage", "stageId", stageId), "worldId");
					var w = c.P.ById("worlds", worldId) ?? new JsonObject { ["id"] = worldId, ["worldId"] = worldId, ["status"] = 2, ["endAt"] = Now(), ["stages"] = new JsonArray(), ["inviteFriends"] = new JsonArray() };
					var stages = w["stages"].AsArray();
					var st = stages.FirstOrDefault(x => I(x, "stageId") == stageId);
					if (st == null) stages.Add(st = new JsonObject { ["id"] = stageId, ["updated"] = 1, ["stageId"] = stageId, ["star"] = 0 });
					st["status"] = 1;
					st["star"] = Math.Max(star, I(st, "star"));
					if (Tb("TbWorldStage").Where(x => I(x, "worldId") == worldId).All(x => stages.Any(s => I(s, "stageId") == I(x, "stageId"))))
						w["status"] = 3;
					Put(c, "worlds", w);
					Reward(c, I(stage, "rewardId"), awards);
					exp = I(stage, "fightPlayerExp");
					PlayerExp(c, exp);
					var hero = c.P.ById("heroes", I(b, "heroId"));
					if (hero != null)
					{
						HeroExp(hero, I(stage, "fightHeroExp"));
						Put(c, "heroes", hero);
						SyncSlots(c, hero);
						expHeroes.Add(new JsonObject { ["id"] = I(hero, "id"), ["exp"] = I(stage, "fightHeroExp") });
					}
					Progress(c, 1, 1);
					if (I(b, "assistHeroId") >= 0) FriendAssist(c, I(b, "assistHeroId"));
				}
				var cdRow = Row("TbStageHeroCd", "stageId", stageId);
				if (cdRow != null && I(cdRow, "heroCd") > 0)
					Put(c, "worldCDHeroes", new JsonObject { ["id"] = I(b, "heroId"), ["heroId"] = I(b, "heroId"), ["endAt"] = Now(I(cdRow, "heroCd")) });
				int coin = c.Opt("coin", 0);
				if (coin > 0) awards.Add(Give(c, 3, coin));
				AddEnergy(c, Conf("INCUBATOR_ENERGY_PER_BATTLE", 10));
				Settle(c, star, awards, exp, expHeroes, null);
				return 0;
			});
			On("08004", c =>
			{
				int heroId = c.Int("hero_id");
				var cd = c.P.L("worldCDHeroes").Select(x => x.AsObject()).FirstOrDefault(x => I(x, "heroId") == heroId);
				if (cd == null) throw new Fail(5, "hero not cooling down");
				Spend(c, 2, (int)Math.Ceiling((double)SecondsLeft(cd, "endAt") / Math.Max(1, Conf("EGG_WORLD_HERO_GEM_CD", 60))));
				Put(c, "worldCDHeroes", cd, true);
				return 0;
			});
			// arena team: pos, hero_id (absent = empty the slot)
			On("03003", c =>
			{
				int pos = c.Int("pos"), heroId = c.Opt("hero_id", 0);
				var team = c.P.L("arenaHeroTeam").Select(x => x.AsObject()).ToList();
				var slot = team.FirstOrDefault(x => I(x, "pos") == pos);
				if (slot == null) throw new Fail(5, "no such slot");
				JsonObject hero = null;
				if (heroId > 0 && (hero = c.P.ById("heroes", heroId)) == null) throw new Fail(5, "no such hero");
				if (hero == null && team.Count(x => x["hero"] != null && x != slot) == 0) throw new Fail(6, "team cannot be empty");
				foreach (var s in team.Where(x => hero != null && x["hero"] != null && I(x["hero"], "id") == heroId && x != slot))
				{
					s["hero"] = null;
					Put(c, "arenaHeroTeam", s);
				}
				slot["hero"] = hero == null ? null : hero.DeepClone();
				Put(c, "arenaHeroTeam", slot);
				c.Display["pos"] = pos;
				return 0;
			});
			// equipment slots: pos, equipment_id (absent = take off), team_type 1 arena / 2 world
			On("04003", c =>
			{
				int pos = c.Int("pos"), eqId = c.Opt("equipment_id", 0);
				var list = c.Opt("team_type", 1) == 2 ? "worldEquipments" : "arenaEquipments";
				var slots = c.P.L(list).Select(x => x.AsObject()).ToList();
				var slot = slots.FirstOrDefault(x => I(x, "pos") == pos);
				if (slot == null || I(slot, "status") == 0) throw new Fail(6, "slot locked");
				JsonObject eq = null;
				if (eqId > 0 && (eq = c.P.ById("equipments", eqId)) == null) throw new Fail(5, "no such equipment");
				foreach (var s in slots.Where(x => eq != null && x["equipment"] != null && I(x["equipment"], "id") == eqId && x != slot))
				{
					s["equipment"] = null;
					Put(c, list, s);
				}
				slot["equipment"] = eq == null ? null : eq.DeepClone();
				Put(c, list, slot);
				return 0;
			});
			On("04004", c =>
			{
				int pos = c.Int("pos");
				var slot = c.P.L("arenaEquipments").Select(x => x.AsObject()).FirstOrDefault(x => I(x, "pos") == pos);
				var row = Tb("TbEquipmentUnlock").FirstOrDefault(x => I(x, "type") == 1 && I(x, "place") == pos);
				if (slot == null || row == null || I(slot, "status") != 0) throw new Fail(6, "slot not locked");
				Spend(c, I(row, "unlock"), I(row, "number"));
				slot["status"] = 1;
				Put(c, "arenaEquipments", slot);
				return 0;
			});
		}

		/// <summary>Worlds whose unlock time is over become unlocked.</summary>
		private void UnlockDue(Ctx c)
		{
			foreach (var w in c.P.L("worlds").Select(x => x.AsObject()).ToList())
				if (I(w, "status") == 1 && SecondsLeft(w, "endAt") == 0) { w["status"] = 2; Put(c, "worlds", w); }
		}

		private JsonObject Battle(Ctx c, string type)
		{
			JsonObject b;
			int id = c.Int("battle_id");
			c.Str("result");
			if (!c.P.Battles.TryGetValue(id, out b) || (string)b["type"] != type) throw new Fail(8, "no such battle");
			c.P.Battles.Remove(id);
			return b;
		}

		private static bool Win(Ctx c)
		{
			var r = c.Str("result");
			return r == "1" || r.Equals("true", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The settlement answer (DataBattleReward).</summary>
		private void Settle(Ctx c, int star, JsonArray awards, int exp, JsonArray expHeroes, JsonObject defenderArena)
		{
			c.Display["star"] = star;
			c.Display["winningStreak"] = c.P.WinningStreak;
			c.Display["awards"] = awards;
			c.Display["friendAwards"] = new JsonArray();
			c.Display["accountExp"] = exp;
			c.Display["accountLevel"] = I(c.P.O("profile"), "level");
			c.Display["expHeroes"] = expHeroes;
			if (defenderArena != null) c.Display["defenderArena"] = defenderArena.DeepClone();
		}
	}
}
