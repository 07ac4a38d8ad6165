// Stand-in for the game's server: inbox, Facebook friends and their tasks, quests, and the in-game
// currency shops (hearts, shard shop). Real-money purchases (gems) are refused: no store receipt can be verified.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace BeastServer
{
	public partial class GameServer
	{
		private void RegisterSocial()
		{
			On("06002", c =>
			{
				var m = MailOf(c, c.Int("mail_id"));
				if (I(m, "status") == 1) { m["status"] = 2; Unread(c, -1); }
				Put(c, "mails", m);
				return 0;
			});
			On("06005", c => { c.Display["awards"] = Claim(c, MailOf(c, c.Int("mail_id")), new JsonArray()); return 0; });
			On("06003", c =>
			{
				if (c.Form["mail_id_list"] == null) throw new Fail(2, "missing field mail_id_list");
				var awards = new JsonArray();
				foreach (var id in c.Form["mail_id_list"].Split(',').Where(x => x.Length > 0))
				{
					int n;
					if (!int.TryParse(id, out n)) throw new Fail(2, "bad field mail_id_list");
					var m = MailOf(c, n);
					if (I(m, "type") == 3 && I(m, "status") != 4) Claim(c, m, awards);
				}
				c.Display["awards"] = awards;
				return 0;
			});
			On("06004", c => { foreach (var m in c.P.L("mails").Select(x => x.AsObject()).ToList()) Put(c, "mails", m); return 0; });
			On("06001", c => { foreach (var m in c.P.L("mails").Select(x => x.AsObject()).Where(x => I(x, "status") == 1).ToList()) { m["status"] = 2; Put(c, "mails", m); } Unread(c, -1000); return 0; });
			On("14001", c =>
			{
				int id = c.Int("task_reward_id");
				foreach (var list in QUESTS)
				{
					var q = c.P.L(list).Select(x => x.AsObject()).FirstOrDefault(x => I(x, "taskRewardId") == id);
					if (q == null) continue;
					if (I(q, "completedTimes") <= I(q, "rewardedTimes")) throw new Fail(6, "quest not completed");
					q["rewardedTimes"] = I(q, "rewardedTimes") + 1;
					Put(c, list, q);
					Hint(c, 2, -1);
					c.Display["awards"] = Reward(c, I(Row("TbTaskSuccessData", "id", I(q, "taskId")), "rewardId"));
					return 0;
				}
				throw new Fail(5, "no such quest");
			});
			On("13001", c =>
			{
				c.P.FacebookId = c.Str("facebook_id");
				var ids = (c.Form["facebook_friend_list"] ?? "").Split(',');
				foreach (var other in players.Values.Where(x => x != c.P && x.FacebookId != null && ids.Contains(x.FacebookId)).ToList())
				{
					if (c.P.ById("friends", I(other.U, "id")) == null) Put(c, "friends", Friend(I(other.U, "id"), other.FacebookId));
					if (other.ById("friends", I(c.P.U, "id")) == null) Put(new Ctx { P = other }, "friends", Friend(I(c.P.U, "id"), c.P.FacebookId));
				}
				Milestones(c);
				return 0;
			});
			On("13002", c =>
			{
				int id = c.Int("id");
				foreach (var f in c.P.L("friends").Select(x => x.AsObject()))
				{
					var t = f["friendTask"].AsArray().FirstOrDefault(x => I(x, "id") == id);
					if (t == null) continue;
					var need = Row("TbTaskDemand", "id", I(t, "taskId"));
					if (t["status"].GetValue<bool>() || I(t, "progress") < I(need, "taskNumber")) throw new Fail(6, "task not completed");
					t["status"] = true;
					Put(c, "friends", f);
					c.Display["awards"] = Reward(c, I(Row("TbTaskSuccessData", "id", I(t, "taskId")), "rewardId"));
					return 0;
				}
				throw new Fail(5, "no such friend task");
			});
			On("13003", c =>
			{
				int id = c.Int("facebook_friend_invite_id");
				var e = c.P.L("facebookFriendInvite").Select(x => x.AsObject()).FirstOrDefault(x => I(x, "facebookFriendInviteId") == id);
				if (e == null || e["status"].GetValue<bool>()) throw new Fail(6, "milestone not claimable");
				e["status"] = true;
				Put(c, "facebookFriendInvite", e);
				c.Display["awards"] = Reward(c, I(Row("TbFacebookFriendInvite", "id", id), "rewardId"));
				return 0;
			});
			// heart shop: id = TbShopHeart.id
			On("09001", c =>
			{
				int id = c.Int("id");
				var row = Row("TbShopHeart", "id", id);
				var e = c.P.ById("shopHeart", id);
				if (row == null || e == null) throw new Fail(5, "no such offer");
				if (I(e, "times") >= I(row, "buyTimes")) throw new Fail(6, "sold out");
				Spend(c, I(row, "currencyId"), I(row, "currencyAmount"));
				e["times"] = I(e, "times") + 1;
				Put(c, "shopHeart", e);
				c.Display["awards"] = new JsonArray(Give(c, I(row, "commodityId"), I(row, "commodityAmount")));
				return 0;
			});
			// shard shop: id = the user's shopShard id; a place sells shardNumber shards one at a time
			On("09006", c =>
			{
				var e = c.P.ById("shopShard", c.Int("id"));
				var row = e == null ? null : Row("TbShopShard", "place", I(e, "place"));
				if (row == null) throw new Fail(5, "no such offer");
				if (I(e, "times") >= I(row, "shardNumber")) throw new Fail(6, "sold out");
				Spend(c, I(row, "currencyId"), I(row, "currencyNumber"));
				e["times"] = I(e, "times") + 1;
				Put(c, "shopShard", e);
				c.Display["awards"] = new JsonArray(Give(c, I(e, "itemId"), 1));
				return 0;
			});
			On("09007", c =>
			{
				var r = c.P.O("shopShardRefresh");
				int times = I(r, "times") + 1;
				var row = Tb("TbShopShardRefresh").LastOrDefault(x => I(x, "refreshNumber") <= times);
				if (row == null) throw new Fail(6, "no refresh");
				Spend(c, I(row, "refreshPriceId"), I(row, "refreshPriceNumber"));
				var at = (string)r["refreshAt"];
				RefreshShardShop(c);
				r["times"] = times;
				r["refreshAt"] = at;
				Touch(c, "shopShardRefresh");
				return 0;
			});
			// gems for money (09002 App Store, 09003 Play Store): a store receipt cannot be verified here
			foreach (var code in new[] { "09002", "09003" })
				On(code, c => { c.Str("receipt"); throw new Fail(7, "store receipt not verifiable"); });
		}

		private static readonly string[] QUESTS = { "dailyTaskList", "achievementTaskList", "eventTaskList", "mealTaskList" };
		/// <summary>TbTaskDemand.taskCompleteType of "log in": done when the player is made.</summary>
		private const int LOGIN = 4;

		/// <summary>The shard shop's goods: for each place the shard of its TbCommodityShard row; refreshed after SHARD_SHOP_REFRESH_TIME.</summary>
		private void RefreshShardShop(Ctx c)
		{
			foreach (var row in Tb("TbShopShard"))
			{
				var g = Row("TbCommodityShard", "id", I(row, "merchandiseShardId"));
				if (g == null) continue;
				var e = c.P.ById("shopShard", I(row, "place")) ?? new JsonObject { ["id"] = I(row, "place") };
				e["place"] = I(row, "place");
				e["times"] = 0;
				e["itemId"] = I(g, "shardId");
				Put(c, "shopShard", e);
			}
			var r = c.P.O("shopShardRefresh");
			r["times"] = 0;
			r["refreshAt"] = Now(Conf("SHARD_SHOP_REFRESH_TIME", 86400));
			Touch(c, "shopShardRefresh");
		}

		private void Quests(Ctx c)
		{
			foreach (var t in Tb("TbTaskSuccessData"))
			{
				var list = I(t, "type") == 1 ? "dailyTaskList" : I(t, "type") == 2 ? "achievementTaskList" : null;
				if (list == null) continue;
				var demands = new JsonArray(Tb("TbTaskDemand").Where(x => I(x, "taskId") == I(t, "id")).Select(x => (JsonNode)new JsonObject { ["taskDemandId"] = I(x, "id"), ["curNumber"] = 0 }).ToArray());
				int id = c.P.NextId++;
				Put(c, list, new JsonObject { ["id"] = id, ["taskId"] = I(t, "id"), ["taskRewardId"] = id, ["completedTimes"] = 0, ["rewardedTimes"] = 0, ["taskDemandList"] = demands });
			}
		}

		/// <summary>Counts an event (TbTaskDemand.taskCompleteType: 1 world win, 2 arena battle, 4 log in) toward the quests.</summary>
		public void Progress(Ctx c, int type, int n)
		{
			foreach (var list in QUESTS)
				foreach (var q in c.P.L(list).Select(x => x.AsObject()).ToList())
				{
					var ds = q["taskDemandList"].AsArray();
					bool hit = false;
					foreach (var d in ds)
					{
						var row = Row("TbTaskDemand", "id", I(d, "taskDemandId"));
						if (row != null && I(row, "taskCompleteType") == type) { d["curNumber"] = Math.Min(I(row, "taskNumber"), I(d, "curNumber") + n); hit = true; }
					}
					if (!hit) continue;
					var task = Row("TbTaskSuccessData", "id", I(q, "taskId"));
					if (I(q, "completedTimes") < Math.Max(1, I(task, "repeatTimes")) && ds.All(d => I(d, "curNumber") >= I(Row("TbTaskDemand", "id", I(d, "taskDemandId")), "taskNumber")))
					{
						q["completedTimes"] = I(q, "completedTimes") + 1;
						Hint(c, 2, 1);
					}
					Put(c, list, q);
				}
		}

		/// <summary>A mail carrying the rewards of rewardId (given when the mail is claimed).</summary>
		private void Mail(Ctx c, string title, string content, int rewardId)
		{
			var items = new JsonArray(Tb("TbRewardObject").Where(x => I(x, "rewardId") == rewardId)
				.Select(x => (JsonNode)new JsonObject { ["id"] = I(x, "id"), ["itemId"] = I(x, "objectId"), ["amount"] = I(x, "objectNumber") }).ToArray());
			Put(c, "mails", new JsonObject { ["id"] = c.P.NextId++, ["type"] = items.Count > 0 ? 3 : 1, ["status"] = 1, ["title"] = title, ["content"] = content,
				["sentAt"] = Now(), ["expiredAt"] = Now(30 * 86400), ["itemList"] = items });
			Unread(c, 1);
		}

		private void Unread(Ctx c, int add)
		{
			c.P.U["newMailNum"] = Math.Max(0, I(c.P.U, "newMailNum") + add);
			c.User["newMailNum"] = I(c.P.U, "newMailNum");
			Hint(c, 1, add);
		}

		private JsonObject MailOf(Ctx c, int id)
		{
			var m = c.P.ById("mails", id);
			if (m == null) throw new Fail(5, "no such mail");
			return m;
		}

		private JsonArray Claim(Ctx c, JsonObject m, JsonArray awards)
		{
			if (I(m, "status") == 4) throw new Fail(6, "mail already handled");
			if (I(m, "status") == 1) Unread(c, -1);
			if (I(m, "type") >= 3)
				foreach (var it in m["itemList"].AsArray().ToList()) awards.Add(Give(c, I(it, "itemId"), I(it, "amount")));
			m["status"] = 4;
			Put(c, "mails", m);
			return awards;
		}

		/// <summary>A friend entry for player (or robot) uid, its Facebook tasks not started.</summary>
		private JsonObject Friend(int uid, string facebookId)
		{
			var o = Opponent(uid, 0);
			var tasks = new JsonArray(Tb("TbTaskSuccessData").Where(x => I(x, "type") == 7)
				.Select(x => (JsonNode)new JsonObject { ["id"] = uid % ROBOT * 1000 + I(x, "id"), ["taskId"] = I(x, "id"), ["progress"] = 0, ["status"] = false }).ToArray());
			return new JsonObject { ["id"] = uid, ["profile"] = o["profile"].DeepClone(), ["facebookId"] = facebookId, ["arena"] = o["arena"].DeepClone(),
				["friendPoints"] = 0, ["cdEndAt"] = Now(), ["friendTask"] = tasks, ["arenaHeroTeam"] = o["arenaHeroTeam"].DeepClone() };
		}

		private void Milestones(Ctx c)
		{
			int n = c.P.L("friends").Count;
			foreach (var row in Tb("TbFacebookFriendInvite").Where(x => I(x, "start") <= n))
				if (c.P.L("facebookFriendInvite").All(x => I(x, "facebookFriendInviteId") != I(row, "id")))
					Put(c, "facebookFriendInvite", new JsonObject { ["id"] = I(row, "id"), ["facebookFriendInviteId"] = I(row, "id"), ["status"] = false });
			Hint(c, 4, 0);
		}

		/// <summary>A friend's hero helped in a world battle: the friend's tasks advance and the hero rests a while.</summary>
		private void FriendAssist(Ctx c, int heroId)
		{
			var f = c.P.L("friends").Select(x => x.AsObject()).FirstOrDefault(x => x["arenaHeroTeam"].AsArray().Any(s => s["hero"] != null && I(s["hero"], "id") == heroId));
			if (f == null) return;
			foreach (var t in f["friendTask"].AsArray()) t["progress"] = I(t, "progress") + 1;
			f["friendPoints"] = I(f, "friendPoints") + 1;
			f["cdEndAt"] = Now(Conf("FRIEND_HERO_CD", 3600));
			Put(c, "friends", f);
			Hint(c, 4, 1);
		}
	}
}
