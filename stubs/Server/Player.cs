// Stand-in for the game's server: one player's state (the "user" object the client merges) and the
// changes a request makes to it, each sent back as a delta in the envelope's "user".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace BeastServer
{
	public class Player
	{
		public string Token;
		public string FacebookId;
		public JsonObject U;
		public int NextId = 100;
		public int WinningStreak;
		public int RewardWeek;
		/// <summary>Battles started and not yet completed: battleId to {type, stageId, heroId, assistHeroId, revengeId, opponent}.</summary>
		public Dictionary<int, JsonObject> Battles = new Dictionary<int, JsonObject>();

		public JsonArray L(string key) { return U[key].AsArray(); }
		public JsonObject O(string key) { return U[key].AsObject(); }
		public JsonObject ById(string list, int id) { return L(list).Select(x => x.AsObject()).FirstOrDefault(x => GameServer.I(x, "id") == id); }
		public JsonObject ByItem(string list, int itemId) { return L(list).Select(x => x.AsObject()).FirstOrDefault(x => GameServer.I(x, "itemId") == itemId); }
		public int Amount(int itemId) { var p = ByItem("properties", itemId); return p == null ? 0 : GameServer.I(p, "amount"); }
	}

	public partial class GameServer
	{
		/// <summary>Marks a list element as changed (or, with delete, removed) and puts it in the delta.</summary>
		public static void Put(Ctx c, string list, JsonObject elem, bool delete = false)
		{
			var arr = c.P.L(list);
			var at = arr.Select(x => x.AsObject()).FirstOrDefault(x => I(x, "id") == I(elem, "id"));
			if (delete) { if (at != null) arr.Remove(at); }
			else if (at == null) arr.Add(elem);
			elem["updated"] = delete ? 0 : 1;
			var d = c.User[list] as JsonArray;
			if (d == null) c.User[list] = d = new JsonArray();
			var old = d.FirstOrDefault(x => I(x, "id") == I(elem, "id"));
			if (old != null) d.Remove(old);
			d.Add(elem.DeepClone());
		}

		/// <summary>Puts a whole object key (profile, arena, incubator ...) in the delta.</summary>
		public static void Touch(Ctx c, string key)
		{
			c.User[key] = c.P.U[key].DeepClone();
		}

		/// <summary>Adds (or with a negative amount spends) a currency; refuses when there is not enough.</summary>
		public void Spend(Ctx c, int itemId, int amount)
		{
			if (amount <= 0) return;
			if (c.P.Amount(itemId) < amount) throw new Fail(3, "not enough of item " + itemId);
			var p = c.P.ByItem("properties", itemId);
			p["amount"] = I(p, "amount") - amount;
			Put(c, "properties", p);
			if (itemId == 1) HeartSpent(c);
		}

		/// <summary>Gives an item by its category (itemId / 10000) and returns the award to show.</summary>
		public JsonObject Give(Ctx c, int itemId, int amount)
		{
			var P = c.P;
			switch (itemId / 10000)
			{
				case 0:
				{
					var p = P.ByItem("properties", itemId);
					if (p == null) p = new JsonObject { ["id"] = itemId, ["itemId"] = itemId, ["amount"] = 0 };
					p["amount"] = I(p, "amount") + amount;
					Put(c, "properties", p);
					break;
				}
				case 1:
				{
					var s = P.ByItem("shards", itemId);
					var row = Row("TbShard", "id", itemId);
					if (s == null) s = new JsonObject { ["id"] = P.NextId++, ["itemId"] = itemId, ["amount"] = 0, ["combinedCount"] = 0, ["name"] = row == null ? "" : (string)row["name"] };
					s["amount"] = I(s, "amount") + amount;
					Put(c, "shards", s);
					Hint(c, 3, 1);
					break;
				}
				case 2:
					for (int i = 0; i < amount; i++) Put(c, "heroes", NewHero(itemId));
					break;
				case 3:
					if (P.ByItem("avatars", itemId) == null) Put(c, "avatars", new JsonObject { ["id"] = P.NextId++, ["itemId"] = itemId, ["amount"] = 1 });
					break;
				case 5:
					for (int i = 0; i < amount; i++) Put(c, "equipments", NewEquipment(P, itemId));
					break;
				default:
				{
					var m = Row("TbMaterial", "id", itemId);
					if (m == null) break;
					var list = I(m, "materialUses") == 1 ? "equipmentUpgradeMaterials" : "heroEvolveMaterials";
					var e = P.ByItem(list, itemId);
					if (e == null) e = new JsonObject { ["id"] = P.NextId++, ["itemId"] = itemId, ["amount"] = 0, ["name"] = (string)m["materialName"] };
					e["amount"] = I(e, "amount") + amount;
					Put(c, list, e);
					break;
				}
			}
			return new JsonObject { ["itemId"] = itemId, ["amount"] = amount };
		}

		/// <summary>Gives every row of TbRewardObject with this rewardId; returns the awards.</summary>
		public JsonArray Reward(Ctx c, int rewardId, JsonArray into = null)
		{
			into = into ?? new JsonArray();
			foreach (var r in Tb("TbRewardObject").Where(x => I(x, "rewardId") == rewardId).ToList())
				into.Add(Give(c, I(r, "objectId"), I(r, "objectNumber")));
			return into;
		}

		public void Hint(Ctx c, int hintId, int add)
		{
			var h = c.P.L("hintList").Select(x => x.AsObject()).FirstOrDefault(x => I(x, "hintId") == hintId);
			if (h == null) h = new JsonObject { ["id"] = hintId, ["hintId"] = hintId, ["amount"] = 0 };
			h["amount"] = Math.Max(0, I(h, "amount") + add);
			Put(c, "hintList", h);
		}

		// ---- heroes (stats as the client computes them: HeroReinforcementModel.Level2Hp / level2Atk) ----
		private int nextHeroId = 100; // hero ids unique across players: a battle tells both sides' heroes by id
		public JsonObject NewHero(int itemId)
		{
			var row = Row("TbHero", "id", itemId);
			var h = new JsonObject
			{
				["id"] = nextHeroId++, ["itemId"] = itemId, ["amount"] = 1, ["level"] = 1, ["maxLevel"] = Conf("HERO_INIT_MAX_LEVEL", 10),
				["evolveCount"] = 0, ["star"] = I(row, "heroStarId"), ["exp"] = 0,
				["skills"] = new JsonArray(I(row, "skillId1"), I(row, "skillId2")),
				["icon"] = (string)row["iconNumber"], ["image"] = (string)row["iconNumber"], ["name"] = (string)row["heroName"]
			};
			Stats(h);
			return h;
		}

		public void Stats(JsonObject h)
		{
			var x = Row("TbHero", "id", I(h, "itemId"));
			int level = I(h, "level");
			double hpBase = I(x, "hpBase") + I(x, "hpIncrease") * (level - 1);
			double atkBase = I(x, "atkBase") + I(x, "atkIncrease") * (level - 1);
			int hp = (int)((hpBase * atkBase + (double)I(x, "hpBaseSeed") * I(x, "atkBase")) * 466 / 3000000000d);
			int atk = (I(x, "atkBase") + I(x, "atkIncrease") * (level - 1) + I(x, "atkBaseSeed")) / 10000;
			var ev = Row("TbHeroEvolve", "id", I(h, "itemId"));
			int n = I(h, "evolveCount");
			if (ev != null && n >= 1 && n <= 5)
			{
				var w = new[] { "One", "Two", "Three", "Four", "Five" }[n - 1];
				hp += I(ev, "plusHp" + w);
				atk += I(ev, "plusAtk" + w);
			}
			h["hp"] = hp;
			h["atk"] = atk;
		}

		/// <summary>Adds hero exp and sets the level from TbHeroStarLevelUpgrade, capped at maxLevel.</summary>
		public void HeroExp(JsonObject h, int exp)
		{
			int star = I(h, "star"), total = I(h, "exp") + exp;
			var row = Tb("TbHeroStarLevelUpgrade").FirstOrDefault(x => I(x, "star" + star + "End") >= total);
			int level = row == null ? I(h, "maxLevel") : Math.Min(I(row, "level"), I(h, "maxLevel"));
			if (level >= I(h, "maxLevel"))
			{
				var cap = Tb("TbHeroStarLevelUpgrade").FirstOrDefault(x => I(x, "level") == I(h, "maxLevel"));
				if (cap != null) total = Math.Min(total, I(cap, "star" + star + "End"));
			}
			h["exp"] = total;
			h["level"] = Math.Max(1, level);
			Stats(h);
		}

		public JsonObject NewEquipment(Player p, int itemId)
		{
			var row = Row("TbEquipment", "id", itemId);
			return new JsonObject
			{
				["id"] = p.NextId++, ["itemId"] = itemId, ["amount"] = 1, ["level"] = 1, ["maxLevel"] = I(row, "equipmentMaxlevel"), ["exp"] = 0,
				["locked"] = false, ["totalTps"] = 0, ["upgrading"] = false, ["secondsRemain"] = 0, ["upgradeEndTime"] = Now(),
				["icon"] = (string)row["iconNumber"], ["image"] = (string)row["pictureNumber"], ["name"] = (string)row["equipmentName"]
			};
		}

		/// <summary>A hero held in a team slot is a copy: after the hero changes, the slots holding it follow.</summary>
		public void SyncSlots(Ctx c, JsonObject hero)
		{
			foreach (var s in c.P.L("arenaHeroTeam").Select(x => x.AsObject()).ToList())
				if (s["hero"] != null && I(s["hero"], "id") == I(hero, "id")) { s["hero"] = hero.DeepClone(); Put(c, "arenaHeroTeam", s); }
		}

		public void SyncEquipSlots(Ctx c, JsonObject eq)
		{
			foreach (var list in new[] { "arenaEquipments", "worldEquipments" })
				foreach (var s in c.P.L(list).Select(x => x.AsObject()).ToList())
					if (s["equipment"] != null && I(s["equipment"], "id") == I(eq, "id")) { s["equipment"] = eq.DeepClone(); Put(c, list, s); }
		}

		// ---- a fresh player, made from the config tables ----
		public Player NewPlayer(int uid = 0)
		{
			var p = new Player { Token = Guid.NewGuid().ToString("N") };
			if (uid == 0) uid = nextUid++;
			var level1 = Tb("TbPlayerLevel").OrderBy(x => I(x, "level")).First();
			var avatar = Tb("TbAvatar").First();
			var heroes = Tb("TbHero").Take(2).Select(x => NewHero(I(x, "id"))).ToList();
			var team = new JsonArray();
			for (int pos = 1; pos <= 3; pos++)
				team.Add(new JsonObject { ["id"] = pos, ["updated"] = 1, ["pos"] = pos, ["hero"] = pos <= heroes.Count ? heroes[pos - 1].DeepClone() : null });
			JsonArray Slots(int type, int idBase)
			{
				var a = new JsonArray();
				foreach (var r in Tb("TbEquipmentUnlock").Where(x => I(x, "type") == type))
					a.Add(new JsonObject { ["id"] = idBase + I(r, "place"), ["updated"] = 1, ["pos"] = I(r, "place"), ["status"] = I(r, "number") > 0 ? 0 : 1, ["equipment"] = null });
				return a;
			}
			var inc = Tb("TbIncubator").OrderBy(x => I(x, "level")).First();
			var world1 = Tb("TbWorld").OrderBy(x => I(x, "order")).First();
			p.U = new JsonObject
			{
				["id"] = uid, ["token"] = p.Token,
				["profile"] = new JsonObject { ["uid"] = uid, ["name"] = "Player" + uid, ["description"] = "", ["avatar"] = I(avatar, "id"),
					["flag"] = I(Tb("TbFlag").First(), "flagId"), ["renameCount"] = 0, ["level"] = I(level1, "level"), ["exp"] = 0, ["heartUpdatedAt"] = Now() },
				["arena"] = new JsonObject { ["score"] = 0, ["rank"] = I(Tb("TbRankdata").First(), "id"), ["ranking"] = uid, ["apm"] = 1.0, ["feverApm"] = 1.0, ["feverTimes"] = new JsonArray() },
				["career"] = new JsonObject { ["arenaWinCount"] = 0, ["arenaLoseCount"] = 0, ["arenaWinRate"] = 0.0 },
				["properties"] = new JsonArray(new JsonObject[] { new JsonObject { ["id"] = 1, ["updated"] = 1, ["itemId"] = 1, ["amount"] = I(level1, "maxHeart") } }
					.Concat(new[] { 2, 3 }.Select(i => new JsonObject { ["id"] = i, ["updated"] = 1, ["itemId"] = i, ["amount"] = 0 })).ToArray()),
				["avatars"] = new JsonArray(new JsonObject { ["id"] = 1, ["updated"] = 1, ["itemId"] = I(avatar, "id"), ["amount"] = 1 }),
				["heroes"] = new JsonArray(heroes.Select(h => { h["updated"] = 1; return (JsonNode)h; }).ToArray()),
				["arenaHeroTeam"] = team,
				["equipments"] = new JsonArray(), ["shards"] = new JsonArray(), ["heroEvolveMaterials"] = new JsonArray(), ["equipmentUpgradeMaterials"] = new JsonArray(),
				["arenaEquipments"] = Slots(1, 0), ["worldEquipments"] = Slots(2, 10),
				["arenaRewards"] = new JsonArray(),
				["incubator"] = new JsonObject { ["id"] = 1, ["itemId"] = 0, ["amount"] = 0, ["level"] = I(inc, "level"), ["status"] = 0, ["energyLevel"] = I(inc, "level"), ["endAt"] = Now() },
				["worlds"] = new JsonArray(new JsonObject { ["id"] = I(world1, "id"), ["updated"] = 1, ["worldId"] = I(world1, "id"), ["status"] = 2, ["endAt"] = Now(),
					["stages"] = new JsonArray(), ["inviteFriends"] = new JsonArray() }),
				["worldCDHeroes"] = new JsonArray(), ["shopHeart"] = new JsonArray(), ["shopGem"] = new JsonArray(), ["shopShard"] = new JsonArray(),
				["shopShardRefresh"] = new JsonObject { ["times"] = 0, ["refreshAt"] = Now() },
				["friends"] = new JsonArray(), ["facebookFriendInvite"] = new JsonArray(), ["revengeLog"] = new JsonArray(),
				["mails"] = new JsonArray(), ["newMailNum"] = 0,
				["achievementTaskList"] = new JsonArray(), ["eventTaskList"] = new JsonArray(), ["dailyTaskList"] = new JsonArray(), ["mealTaskList"] = new JsonArray(),
				["hintList"] = new JsonArray(),
				["tutorialList"] = new JsonArray(NewPlayerTutorials.Select(x => (JsonNode)x).ToArray())
			};
			var c = new Ctx { P = p };
			foreach (var r in Tb("TbShopHeart")) p.L("shopHeart").Add(new JsonObject { ["id"] = I(r, "id"), ["updated"] = 1, ["times"] = 0, ["shopHeartId"] = I(r, "id") });
			foreach (var r in Tb("TbInitialItem")) Give(c, I(r, "itemId"), I(r, "amount"));
			AddEnergy(c, I(inc, "energyEnd")); // the first egg comes ready to start
			RefreshShardShop(c);
			Quests(c);
			Progress(c, LOGIN, 1);
			Mail(c, "Welcome", "A gift to start your journey.", 601);
			Mail(c, "News", "The shard shop gets new offers every day.", 0);
			Milestones(c);
			foreach (var h in new[] { 1, 2, 3, 4 }) if (p.L("hintList").All(x => I(x, "hintId") != h)) Hint(c, h, 0);
			return p;
		}

		/// <summary>The Facebook test user's friend (the Facebook stand-in's) as a robot player that no one logs in as:
		/// a player's friend once a friend list holding it is uploaded (13001).</summary>
		private void FriendRobot()
		{
			var r = Add(NewPlayer(ROBOT + 900));
			r.FacebookId = "100000000000002";
			r.O("profile")["name"] = "Local Test Friend";
		}
	}
}
