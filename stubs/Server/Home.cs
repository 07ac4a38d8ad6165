// Stand-in for the game's server: login, sync, tutorial, profile settings, hints and the incubator.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace BeastServer
{
	public partial class GameServer
	{
		private string pendingFacebookId;

		private void RegisterAccount()
		{
			On("01000", c => 0);
			// guest login (udid, token?) or Facebook login (facebook_id, name, udid, token?)
			On("01001", c =>
			{
				c.Str("udid");
				var p = Find(c.Form["token"]);
				var fb = c.Form["facebook_id"];
				if (!string.IsNullOrEmpty(fb))
				{
					var bound = players.Values.FirstOrDefault(x => x.FacebookId == fb);
					if (bound != null && p != null && bound != p)
					{
						pendingFacebookId = fb;
						c.Display["users"] = new JsonArray(Summary(p), Summary(bound));
						return 100;
					}
					p = bound ?? p ?? Add(NewPlayer());
					p.FacebookId = fb;
					if (!string.IsNullOrEmpty(c.Form["name"]) && bound == null) p.O("profile")["name"] = c.Form["name"];
				}
				return Login(c, p ?? Add(NewPlayer()));
			});
			// rebind: the player chose which account keeps the Facebook id
			On("01002", c =>
			{
				var p = Find(c.Str("token"));
				if (p == null) throw new Fail(111, "unknown token");
				if (pendingFacebookId != null)
				{
					foreach (var x in players.Values.Where(x => x.FacebookId == pendingFacebookId)) x.FacebookId = null;
					p.FacebookId = pendingFacebookId;
					pendingFacebookId = null;
				}
				return Login(c, p);
			});
			On("01004", c => { c.Str("facebook_id"); return 0; });
		}

		private Player Add(Player p)
		{
			players[p.Token] = p;
			return p;
		}

		private JsonObject Summary(Player p)
		{
			return new JsonObject { ["token"] = p.Token, ["profile"] = p.O("profile").DeepClone() };
		}

		private int Login(Ctx c, Player p)
		{
			c.P = p;
			var h = new Ctx { P = p };
			RegenHearts(h);
			Incubate(h);
			WeeklyRankReward(h);
			c.User = p.U.DeepClone().AsObject();
			return 0;
		}

		/// <summary>The first login of a week makes the reward of the arena tier the player holds claimable.</summary>
		private void WeeklyRankReward(Ctx c)
		{
			int week = (int)((DateTime.UtcNow - new DateTime(2018, 1, 1)).TotalDays / 7);
			if (c.P.RewardWeek == week) return;
			c.P.RewardWeek = week;
			int rank = I(c.P.O("arena"), "rank");
			var r = c.P.ById("arenaRewards", rank);
			if (r == null || I(r, "status") == 2) Put(c, "arenaRewards", new JsonObject { ["id"] = rank, ["rank"] = rank, ["status"] = 1 });
		}

		private void RegisterHome()
		{
			On("01006", c =>
			{
				foreach (var id in c.Ints("id"))
				{
					if (id == 1) RegenHearts(c);
					if (id == 2) Incubate(c);
					if (id == 3 && SecondsLeft(c.P.O("shopShardRefresh"), "refreshAt") == 0) RefreshShardShop(c);
					if (id == 4) foreach (var r in c.P.L("revengeLog").Select(x => x.AsObject()).ToList()) Put(c, "revengeLog", r);
				}
				return 0;
			});
			On("16001", c =>
			{
				var list = c.P.L("tutorialList");
				foreach (var kid in c.Ints("id_list"))
					if (list.All(x => (int)x != kid)) list.Add(kid);
				c.User["tutorialList"] = list.DeepClone();
				return 0;
			});
			On("02001", c =>
			{
				var name = c.Str("name").Trim();
				if (name.Length == 0 || name.Length > 20) throw new Fail(4, "bad name");
				var pr = c.P.O("profile");
				int n = I(pr, "renameCount");
				if (n > 0) Spend(c, 2, Conf("RENAME_COST", 50));
				pr["name"] = name;
				pr["renameCount"] = n + 1;
				Touch(c, "profile");
				return 0;
			});
			On("02002", c =>
			{
				int id = c.Int("avatar_id");
				if (c.P.ByItem("avatars", id) == null) throw new Fail(5, "avatar not owned");
				c.P.O("profile")["avatar"] = id;
				Touch(c, "profile");
				return 0;
			});
			On("02003", c =>
			{
				int id = c.Int("flag_id");
				if (Row("TbFlag", "flagId", id) == null) throw new Fail(5, "no such flag");
				c.P.O("profile")["flag"] = id;
				Touch(c, "profile");
				return 0;
			});
			On("02005", c =>
			{
				var d = c.Form["description"];
				if (d == null) throw new Fail(2, "missing field description");
				c.P.O("profile")["description"] = d;
				Touch(c, "profile");
				return 0;
			});
			On("15001", c =>
			{
				var h = c.P.ById("hintList", c.Int("id"));
				if (h == null) throw new Fail(5, "no such hint");
				h["amount"] = 0;
				Put(c, "hintList", h);
				return 0;
			});
			On("11003", c =>
			{
				var inc = Incubator(c);
				if (I(inc, "status") != 1) throw new Fail(6, "incubator not ready");
				var row = Row("TbIncubator", "id", I(inc, "level"));
				inc["status"] = 2;
				inc["endAt"] = Now(I(row, "time"));
				Touch(c, "incubator");
				return 0;
			});
			On("11002", c =>
			{
				var inc = Incubator(c);
				if (I(inc, "status") != 2 && I(inc, "status") != 3) throw new Fail(6, "incubator not incubating");
				var row = Row("TbIncubator", "id", I(inc, "level"));
				int left = SecondsLeft(inc, "endAt");
				Spend(c, I(row, "consumeId"), (int)Math.Ceiling((double)left / I(row, "timeScale")) * I(row, "numScale"));
				return Hatch(c, inc, row);
			});
			On("11001", c =>
			{
				var inc = Incubator(c);
				Incubate(c);
				if (I(inc, "status") != 3) throw new Fail(6, "incubator not done");
				return Hatch(c, inc, Row("TbIncubator", "id", I(inc, "level")));
			});
		}

		private JsonObject Incubator(Ctx c)
		{
			var inc = c.P.O("incubator");
			if (c.Int("id") != I(inc, "id")) throw new Fail(5, "no such incubator");
			return inc;
		}

		private int Hatch(Ctx c, JsonObject inc, JsonObject row)
		{
			c.Display["awards"] = Reward(c, I(row, "rewardId"));
			inc["status"] = 0;
			if (I(inc, "energyLevel") == I(row, "id")) inc["amount"] = I(inc, "amount") - I(row, "energyEnd") + I(row, "energyStart"); // the last level fills again
			inc["endAt"] = Now();
			AddEnergy(c, 0);
			Touch(c, "incubator");
			return 0;
		}

		/// <summary>Battle energy fills the incubator; a full bar readies an egg of the energy level.</summary>
		public void AddEnergy(Ctx c, int energy)
		{
			var inc = c.P.O("incubator");
			inc["amount"] = I(inc, "amount") + energy;
			var row = Row("TbIncubator", "id", I(inc, "energyLevel"));
			if (I(inc, "status") == 0 && row != null && I(inc, "amount") >= I(row, "energyEnd"))
			{
				inc["status"] = 1;
				inc["level"] = I(inc, "energyLevel");
				if (Row("TbIncubator", "id", I(inc, "energyLevel") + 1) != null) inc["energyLevel"] = I(inc, "energyLevel") + 1;
			}
			Touch(c, "incubator");
		}

		private void Incubate(Ctx c)
		{
			var inc = c.P.O("incubator");
			if (I(inc, "status") == 2 && SecondsLeft(inc, "endAt") == 0)
			{
				inc["status"] = 3;
				Touch(c, "incubator");
			}
		}

		// ---- hearts: one comes back every HEART_RECOVER_TIME seconds up to the level's maxHeart; heartUpdatedAt is when the next one comes ----
		private int MaxHeart(Player p)
		{
			var row = Row("TbPlayerLevel", "level", I(p.O("profile"), "level"));
			return row == null ? 5 : I(row, "maxHeart");
		}

		private void RegenHearts(Ctx c)
		{
			var p = c.P.ByItem("properties", 1);
			var pr = c.P.O("profile");
			int max = MaxHeart(c.P), step = Conf("HEART_RECOVER_TIME", 600), have = I(p, "amount");
			if (have >= max) return;
			var next = Date(pr, "heartUpdatedAt");
			var now = DateTime.UtcNow;
			while (have < max && next <= now) { have++; next = next.AddSeconds(step); }
			if (have == I(p, "amount")) return;
			p["amount"] = have;
			pr["heartUpdatedAt"] = (have >= max ? now : next).ToString(DATE, System.Globalization.CultureInfo.InvariantCulture);
			Put(c, "properties", p);
			Touch(c, "profile");
		}

		private void HeartSpent(Ctx c)
		{
			var pr = c.P.O("profile");
			if (c.P.Amount(1) == MaxHeart(c.P) - 1 || SecondsLeft(pr, "heartUpdatedAt") == 0)
			{
				pr["heartUpdatedAt"] = Now(Conf("HEART_RECOVER_TIME", 600));
				Touch(c, "profile");
			}
		}

		/// <summary>Player exp from battles; levels up by TbPlayerLevel (a new level refills the hearts).</summary>
		public void PlayerExp(Ctx c, int exp)
		{
			var pr = c.P.O("profile");
			int total = I(pr, "exp") + exp;
			pr["exp"] = total;
			var row = Tb("TbPlayerLevel").LastOrDefault(x => I(x, "startExp") <= total);
			if (row != null && I(row, "level") > I(pr, "level"))
			{
				pr["level"] = I(row, "level");
				var h = c.P.ByItem("properties", 1);
				if (I(h, "amount") < I(row, "maxHeart")) { h["amount"] = I(row, "maxHeart"); Put(c, "properties", h); }
			}
			Touch(c, "profile");
		}
	}
}
