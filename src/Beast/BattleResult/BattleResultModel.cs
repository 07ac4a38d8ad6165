/*
 * Reports a finished battle to the server and keeps the reward it returns. BattleComplete sends
 * the arena request when the battle type is Arena and the world request for every other type. Both
 * requests post a form built from the injected BattleModel. An accepted response is converted to
 * DataBattleReward and stored before BattleCompleteSuccess is dispatched, so listeners can read
 * BattleReward. A transport error or a rejected response dispatches BattleCompleteFailed instead.
 */
namespace Beast.BattleResult
{
	using System.Collections.Generic;
	using Beast.Common;
	using Beast.Data;
	using Beast.MVC;
	using Beast.World;
	using LitJson;
	using UnityEngine;

	public class BattleResultModel : HttpModel
	{
		public const int WIN = 1;
		public const int LOSE = 0;
		public BattleResultModel()
		{
		}

		[Inject]
		public GlobalModel globalModel { get; set; }

		[Inject]
		public BattleModel battle { get; set; }

		[Inject]
		public UserModel user { get; set; }

		public DataBattleReward BattleReward { get; set; }

		public bool IsWin()
		{
			// winOrLose is compared against 1 and 0, so any other value makes both IsWin and
			// IsLose false.
			return this.battle.winOrLose == WIN;
		}

		public bool IsLose()
		{
			return this.battle.winOrLose == LOSE;
		}

		public List<VoUserHero> WorldBattleHeroes()
		{
			// Find returns null when no hero has WorldHeroId, so the list then holds one null
			// entry.
			return new List<VoUserHero>() { this.user.heroes.Find(x => x.id == globalModel.WorldHeroId) };
		}

		public List<VoUserHero> ArenaBattleHeroes()
		{
			var list = new List<VoUserHero>();
			this.user.heroTeam.ForEach(x => {
				// Empty team slots are skipped, so the list can be shorter than the team.
				if (x.hero != null)
				{
					list.Add(x.hero);
				}
			});
			return list;
		}

		public void BattleComplete()
		{
			if (this.battle.battleType == BattleType.Arena)
			{
				this.ArenaBattleComplete();
			}
			else
			{
				this.WorldBattleComplete();
			}
		}
		public void WorldBattleComplete()
		{
			var form = new WWWForm();
			form.Add("battle_id", WorldModel.BattleId);
			form.Add("result", this.battle.winOrLose);
			form.Add("spend_time", this.battle.timeSpend);
            form.Add("coin", this.battle.coin);
			this.http.Post("08003", form, false).Success(this.OnBattleCompleteSuccess).Error(() =>
			{
				this.dispatcher.Dispatch(BattleResultEvent.BattleCompleteFailed);
			});
		}

		public void ArenaBattleComplete()
		{
			var form = new WWWForm();
			if (this.battle.revengeId != 0) {
				form.Add("revenge_id", battle.revengeId);
			}
			form.Add("revenge_id", this.battle.revengeId);
			form.Add("battle_id", this.battle.battleId);
			form.Add("result", this.battle.winOrLose);
			form.Add("spend_time", this.battle.timeSpend);
			form.Add("total_gems", this.battle.cellKillNum);
            form.Add("coin", this.battle.coin);
			this.http.Post("07002", form, false).Success(this.OnBattleCompleteSuccess).Error(() =>
			{
				this.dispatcher.Dispatch(BattleResultEvent.BattleCompleteFailed);
			});
		}

		public void OnBattleCompleteSuccess(JsonData res)
		{
			if (this.Success(res))
			{
				// On failure BattleReward keeps whatever value it held before.
				this.BattleReward = this.ResDisplay(res).ToObject<DataBattleReward>();
				this.dispatcher.Dispatch(BattleResultEvent.BattleCompleteSuccess);
			}
			else
			{
				this.dispatcher.Dispatch(GlobalEvent.Notification, "Battle complete failed.");
				this.dispatcher.Dispatch(BattleResultEvent.BattleCompleteFailed);
			}
		}
	}
}
