// Stand-in for the game's server: arena battles against other players (or a robot made from the
// config tables when no one else is there), settlement, rank rewards, rankings, profiles and revenge.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace BeastServer
{
	public partial class GameServer
	{
		private const int ROBOT = 1000000;

		private void RegisterArena()
		{
			On("07001", c =>
			{
				JsonObject opp;
				int revengeId = c.Opt("revenge_id", 0);
				if (c.Form["revenge_id"] != null)
				{
					var r = c.P.ById("revengeLog", revengeId);
					if (r == null || SecondsLeft(r, "endAt") == 0) throw new Fail(5, "no such revenge");
					int mine = r["attackerFlag"].GetValue<bool>() ? I(r, "attackerWinCount") : I(r, "defenderWinCount");
					var cost = Tb("TbRevengeConsume").FirstOrDefault(x => I(x, "winAtkNumber") == mine);
					if (cost != null) Spend(c, I(cost, "currencyId"), I(cost, "amount"));
					opp = Opponent(I(r["enemyInfo"], "uid"), I(c.P.O("arena"), "score"));
					c.Display["revengeId"] = revengeId;
				}
				else
				{
					var other = players.Values.Where(x => x != c.P && I(x.U, "id") < ROBOT && x.L("arenaHeroTeam").Any(s => s["hero"] != null))
						.OrderBy(x => Math.Abs(I(x.O("arena"), "score") - I(c.P.O("arena"), "score"))).FirstOrDefault();
					opp = Opponent(other == null ? ROBOT + I(c.P.O("profile"), "uid") : I(other.U, "id"), I(c.P.O("arena"), "score"));
				}
				var tier = Row("TbArenaBattleForTier", "rankId", I(c.P.O("arena"), "rank")); // the player's tier takes hpReduceRate percent off the opponent's HP
				foreach (var s in opp["arenaHeroTeam"].AsArray().Where(s => s["hero"] != null)) s["hero"]["hp"] = I(s["hero"], "hp") * (100 - I(tier, "hpReduceRate")) / 100;
				if (c.P.L("arenaHeroTeam").All(s => s["hero"] == null)) throw new Fail(6, "team is empty");
				RegenHearts(c);
				Spend(c, 1, 1);
				int battleId = c.P.NextId++;
				c.P.Battles[battleId] = new JsonObject { ["type"] = "arena", ["revengeId"] = revengeId, ["opponent"] = I(opp["profile"], "uid") };
				c.Display["battleId"] = battleId;
				c.Display["opponent"] = opp;
				return 0;
			});
			On("07002", c =>
			{
				var b = Battle(c, "arena");
				bool win = Win(c);
				int spend = c.Opt("spend_time", 0);
				var arena = c.P.O("arena");
				var career = c.P.O("career");
				var rank = Rank(I(arena, "score"));
				int oldRank = I(rank, "id");
				arena["score"] = Math.Max(0, I(arena, "score") + (win ? I(rank, "win") : -I(rank, "lose")));
				var now = Rank(I(arena, "score"));
				arena["rank"] = I(now, "id");
				if (I(now, "id") > oldRank && c.P.ById("arenaRewards", I(now, "id")) == null)
					Put(c, "arenaRewards", new JsonObject { ["id"] = I(now, "id"), ["rank"] = I(now, "id"), ["status"] = 1 });
				c.P.WinningStreak = win ? c.P.WinningStreak + 1 : 0;
				career[win ? "arenaWinCount" : "arenaLoseCount"] = I(career, win ? "arenaWinCount" : "arenaLoseCount") + 1;
				int total = I(career, "arenaWinCount") + I(career, "arenaLoseCount");
				career["arenaWinRate"] = total == 0 ? 0f : (float)I(career, "arenaWinCount") / total;
				Touch(c, "arena");
				Touch(c, "career");
				int oppUid = I(b, "opponent");
				var defender = Opponent(oppUid, I(arena, "score"));
				var other = players.Values.FirstOrDefault(x => I(x.U, "id") == oppUid);
				if (other != null)
				{
					var oa = other.O("arena");
					oa["score"] = Math.Max(0, I(oa, "score") + (win ? -I(Rank(I(oa, "score")), "lose") : I(Rank(I(oa, "score")), "win")));
					oa["rank"] = I(Rank(I(oa, "score")), "id");
					if (win) Feud(new Ctx { P = other }, c.P.O("profile"), false);
					defender["arena"] = oa.DeepClone();
				}
				int revengeId = I(b, "revengeId");
				var rv = revengeId > 0 ? c.P.ById("revengeLog", revengeId) : null;
				if (rv != null)
				{
					bool att = rv["attackerFlag"].GetValue<bool>();
					var key = win == att ? "attackerWinCount" : "defenderWinCount";
					rv[key] = I(rv, key) + 1;
					Put(c, "revengeLog", rv);
				}
				else if (!win) Feud(c, defender["profile"].AsObject(), true);
				var awards = new JsonArray();
				int coin = c.Opt("coin", 0);
				if (coin > 0) awards.Add(Give(c, 3, coin));
				int exp = I(rank, win ? "fightWin" : "fightLose");
				PlayerExp(c, exp);
				var expHeroes = new JsonArray();
				foreach (var s in c.P.L("arenaHeroTeam").Where(s => s["hero"] != null).ToList())
				{
					var hero = c.P.ById("heroes", I(s["hero"], "id"));
					if (hero == null) continue;
					HeroExp(hero, I(rank, "fightHeroexpExp"));
					Put(c, "heroes", hero);
					SyncSlots(c, hero);
					expHeroes.Add(new JsonObject { ["id"] = I(hero, "id"), ["exp"] = I(rank, "fightHeroexpExp") });
				}
				AddEnergy(c, Conf("INCUBATOR_ENERGY_PER_BATTLE", 10));
				Progress(c, 2, 1);
				Settle(c, !win ? 0 : spend <= 60 ? 3 : spend <= 120 ? 2 : 1, awards, exp, expHeroes, defender["arena"].AsObject());
				return 0;
			});
			On("07003", c =>
			{
				int rank = c.Int("rank_id");
				var r = c.P.L("arenaRewards").Select(x => x.AsObject()).FirstOrDefault(x => I(x, "rank") == rank);
				if (r == null || I(r, "status") != 1) throw new Fail(6, "reward not claimable");
				r["status"] = 2;
				Put(c, "arenaRewards", r);
				c.Display["awards"] = Reward(c, I(Row("TbRankdata", "id", rank), "rewardId"));
				return 0;
			});
			On("07004", c => { c.Display["ranking"] = Ranking(players.Values.Where(x => I(x.U, "id") < ROBOT)); return 0; });
			On("07005", c =>
			{
				c.Str("facebook_id");
				var fbs = c.P.L("friends").Select(x => (string)x["facebookId"]).ToList();
				c.Display["ranking"] = Ranking(players.Values.Where(x => x == c.P || fbs.Contains(x.FacebookId)));
				return 0;
			});
			On("07008", c =>
			{
				var r = c.P.ById("revengeLog", c.Int("revenge_id"));
				if (r == null) throw new Fail(5, "no such revenge");
				int fights = I(r, "attackerWinCount") + I(r, "defenderWinCount");
				var awards = new JsonArray();
				foreach (var rank in c.Ints("rank_list"))
				{
					var box = r["boxes"].AsArray().FirstOrDefault(x => I(x, "rank") == rank);
					var need = Row("TbRevenge", "id", rank);
					if (box == null || need == null || I(box, "status") != 0 || fights < I(need, "startNumberTimes")) throw new Fail(6, "box not claimable");
					box["status"] = 1;
					box["updated"] = 1;
					Reward(c, I(Row("TbBox", "id", I(box, "boxId")), "rewardId"), awards);
				}
				Put(c, "revengeLog", r);
				c.Display["awards"] = awards;
				return 0;
			});
			On("01007", c =>
			{
				int uid = c.Int("uid");
				var other = players.Values.FirstOrDefault(x => I(x.U, "id") == uid);
				if (other == null && uid < ROBOT) throw new Fail(5, "no such player");
				var u = Opponent(uid, I(c.P.O("arena"), "score"));
				u["career"] = other == null ? new JsonObject { ["arenaWinCount"] = 0, ["arenaLoseCount"] = 0, ["arenaWinRate"] = 0f } : other.O("career").DeepClone();
				c.Display["user"] = u;
				return 0;
			});
		}

		private JsonObject Rank(int score)
		{
			var rows = Tb("TbRankdata").OrderBy(x => I(x, "id")).ToList();
			return rows.FirstOrDefault(x => I(x, "start") <= score && score < I(x, "end")) ?? rows.Last();
		}

		/// <summary>Another player's profile, arena and team; a uid from ROBOT up is a robot made from the tables.</summary>
		private JsonObject Opponent(int uid, int score)
		{
			var other = players.Values.FirstOrDefault(x => I(x.U, "id") == uid);
			if (other != null)
				return new JsonObject { ["profile"] = other.O("profile").DeepClone(), ["arena"] = other.O("arena").DeepClone(), ["arenaHeroTeam"] = other.L("arenaHeroTeam").DeepClone() };
			var team = new JsonArray();
			int pos = 1;
			foreach (var h in Tb("TbHero").Take(3))
				team.Add(new JsonObject { ["id"] = pos, ["updated"] = 1, ["pos"] = pos++, ["hero"] = NewHero(I(h, "id")) });
			return new JsonObject
			{
				["profile"] = new JsonObject { ["uid"] = uid, ["name"] = "Rival " + (uid - ROBOT), ["description"] = "", ["avatar"] = I(Tb("TbAvatar").Last(), "id"),
					["flag"] = I(Tb("TbFlag").Last(), "flagId"), ["renameCount"] = 0, ["level"] = 1, ["exp"] = 0, ["heartUpdatedAt"] = Now() },
				["arena"] = new JsonObject { ["score"] = score, ["rank"] = I(Rank(score), "id"), ["ranking"] = 0, ["apm"] = 0.5f, ["feverApm"] = 1.5f, ["feverTimes"] = new JsonArray() },
				["arenaHeroTeam"] = team
			};
		}

		/// <summary>A revenge record after a lost fight against enemy (the enemy has one win), one box per TbRevenge row, open for a day.</summary>
		private void Feud(Ctx c, JsonObject enemy, bool attacker)
		{
			int id = c.P.NextId++;
			var boxes = new JsonArray();
			foreach (var r in Tb("TbRevenge"))
			{
				var g = Row("TbRevengeBoxGroup", "revengeId", I(r, "id"));
				boxes.Add(new JsonObject { ["id"] = I(r, "id"), ["boxId"] = g == null ? I(r, "id") : I(g, "boxId"), ["rank"] = I(r, "id"), ["status"] = 0, ["updated"] = 1 });
			}
			Put(c, "revengeLog", new JsonObject { ["id"] = id, ["attackerFlag"] = attacker, ["attackerWinCount"] = attacker ? 0 : 1, ["defenderWinCount"] = attacker ? 1 : 0,
				["endAt"] = Now(86400), ["enemyInfo"] = enemy.DeepClone(), ["boxes"] = boxes });
		}

		private JsonArray Ranking(System.Collections.Generic.IEnumerable<Player> list)
		{
			var a = new JsonArray();
			int n = 1;
			foreach (var p in list.OrderByDescending(x => I(x.O("arena"), "score")).ThenBy(x => I(x.U, "id")))
			{
				p.O("arena")["ranking"] = n;
				var pr = p.O("profile");
				a.Add(new JsonObject { ["uid"] = I(pr, "uid"), ["ranking"] = n++, ["level"] = I(pr, "level"), ["name"] = (string)pr["name"], ["score"] = I(p.O("arena"), "score"),
					["facebookId"] = p.FacebookId ?? "", ["facebookName"] = p.FacebookId == null ? "" : (string)pr["name"], ["facebookAvatr"] = "" });
			}
			return a;
		}
	}
}
