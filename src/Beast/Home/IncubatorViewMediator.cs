/*
 * Links the incubator view to the dispatcher and user data. It turns view clicks into dispatched
 * events and redraws the view when incubator, hint, quest, mail, friend or achievement updates
 * arrive. OnRegister subscribes and OnRemove undoes most of those subscriptions, while Start draws
 * the first state and hint badges. RefreshView maps the user's incubator status to a view state;
 * during incubation, RefreshCD runs a one-second countdown that sets the status to incubated
 * locally once the model reports completion. Claim and finish record the current incubator level
 * in the global model before dispatching, so later handlers can read which level was claimed.
 */
using Beast.Common;
using Beast.Data;
using System;
using UniRx;
using UnityEngine;

namespace Beast.Home
{
	public class IncubatorViewMediator : MVC.Mediator
	{
		[Inject]
		public IncubatorView view
		{
			get;
			set;
		}

		[Inject]
		public UserModel user
		{
			get;
			set;
		}

		[Inject]
		public IncubatorModel model
		{
			get;
			set;
		}

		[Inject]
		public GlobalModel globalModel
		{
			get;
			set;
		}

		/// <summary>
		/// Timer handle passed to TimerManager.Remove on removal, on destroy when positive, and
		/// before each countdown restart.
		/// </summary>
		private int tid;

		/// <summary>
		/// Current countdown subscription; RefreshCD disposes it before creating a new one, so only
		/// one ticker updates the text.
		/// </summary>
		private IDisposable cdDownCounter;

		private int questNum;

		private int mailNum;

		private int friendNotHandleNum;

		private bool hasNewFriend;

		private bool hasNewMail;

		private bool hasNewQuest;

		private bool hasNewShard;

		public override void OnRegister()
		{
			view.OnClaim += OnClaim;
			view.OnFinish += OnFinish;
			view.onStart.AddListener(delegate
			{
				base.dispatcher.Dispatch(IncubatorEvent.Start);
			});
			dispatcher.AddListener(IncubatorEvent.FinishSuccess, OnFinishSuccess);
			// Start success and finish success both route to the same handler, because each only
			// needs a full redraw.
			dispatcher.AddListener(IncubatorEvent.StartSuccess, OnFinishSuccess);
			dispatcher.AddListener(GlobalEvent.UserUpdateIncubator, UpdateUserIncubator);
			view.gemShopBtn.onClick.AddListener(OnGem);
			view.shardShopBtn.onClick.AddListener(OnBuyShard);
			view.questBtn.onClick.AddListener(delegate
			{
				if (hasNewQuest)
				{
					// Clears the hint with hintId 2, the one SetHints uses for the new-quest
					// badge, before the quest popup opens.
					dispatcher.Dispatch(HomeEvent.ClearHint, user.hints.Find((VoHint x) => x.hintId == 2).id);
				}
				dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/QuestView");
			});
			view.packageBtn.onClick.AddListener(delegate
			{
				dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/PackageView");
			});
			view.onIncubator.AddListener(OnIncubator);
			dispatcher.Dispatch(GlobalEvent.ShowIncubatorViewEffect);
			dispatcher.AddListener(GlobalEvent.UserUpdateHints, SetHints);
			dispatcher.AddListener(GlobalEvent.UserUpdateQuests, SetHints);
			dispatcher.AddListener(GlobalEvent.UserUpdateMails, SetHints);
			dispatcher.AddListener(GlobalEvent.UserUpdateFriends, SetHints);
			dispatcher.AddListener(GlobalEvent.UserUpdateAchievements, SetHints);
		}

		public override void OnRemove()
		{
			base.OnRemove();
			view.OnClaim -= OnClaim;
			view.OnFinish -= OnFinish;
			view.gemShopBtn.onClick.RemoveAllListeners();
			view.shardShopBtn.onClick.RemoveAllListeners();
			dispatcher.RemoveListener(IncubatorEvent.StartSuccess, OnFinishSuccess);
			dispatcher.RemoveListener(IncubatorEvent.FinishSuccess, OnFinishSuccess);
			dispatcher.RemoveListener(GlobalEvent.UserUpdateIncubator, UpdateUserIncubator);
			view.questBtn.onClick.RemoveAllListeners();
			view.onIncubator.RemoveListener(OnIncubator);
			dispatcher.RemoveListener(GlobalEvent.UserUpdateHints, SetHints);
			dispatcher.RemoveListener(GlobalEvent.UserUpdateQuests, SetHints);
			dispatcher.RemoveListener(GlobalEvent.UserUpdateMails, SetHints);
			dispatcher.RemoveListener(GlobalEvent.UserUpdateFriends, SetHints);
			dispatcher.RemoveListener(GlobalEvent.UserUpdateAchievements, SetHints);
			TimerManager.Remove(tid);
		}

		private void OnClaim()
		{
			globalModel.ClaimIncubatorLevel = user.userIncubator.level;
			dispatcher.Dispatch(IncubatorEvent.Claim);
		}

		private void OnIncubator()
		{
			dispatcher.Dispatch(GlobalEvent.Notification, "Go to the arena or world to get eggs!");
		}

		private void OnFinish()
		{
			globalModel.ClaimIncubatorLevel = user.userIncubator.level;
			// The finish request carries the item cost the model reports at that moment, which is
			// the same number shown beside the countdown.
			dispatcher.Dispatch(IncubatorEvent.Finish, model.CostItemNum());
		}

		/// <summary>
		/// Unity calls this once before the first frame; it draws the status and badges from
		/// current data and then dispatches OnViewEnable.
		/// </summary>
		private void Start()
		{
			RefreshView();
			SetHints();
			dispatcher.Dispatch(IncubatorEvent.OnViewEnable);
		}

		private void UpdateUserIncubator()
		{
			Debug.Log("update incuabtor......");
			RefreshView();
		}

		private void OnFinishSuccess()
		{
			Debug.Log("Finish success......");
			RefreshView();
		}

		private void RefreshCD()
		{
			if (cdDownCounter != null)
			{
				cdDownCounter.Dispose();
			}
			// Formats the model's remaining time and keeps its first eight characters; the
			// formatted text must be at least eight characters long, or Substring throws.
			view.SetCDInfo(string.Format("{0}", model.CD()).Substring(0, 8), model.CostItemId(), model.CostItemNum());
			// Ticks every second. The two SkipWhile filters drop ticks while the incubator is
			// already complete and then while the status is NOT_ENOUGH; once one tick passes both
			// filters, all later ticks pass too. AddTo ties the subscription to this GameObject so
			// it is disposed when the object is destroyed.
			cdDownCounter = Observable.Timer(TimeSpan.FromSeconds(1.0)).RepeatSafe().SkipWhile((long x) => model.IsIncubatorComplete())
				.SkipWhile((long x) => user.userIncubator.status == IncubatorModel.NOT_ENOUGH)
				.Subscribe(delegate
				{
					view.SetCDInfo(string.Format("{0}", model.CD()).Substring(0, 8), model.CostItemId(), model.CostItemNum());
					// On completion the status is changed on the client, without waiting for a
					// server update, and RefreshView redraws the incubated state.
					if (model.IsIncubatorComplete() && user.userIncubator.status != IncubatorModel.NOT_ENOUGH)
					{
						user.userIncubator.status = IncubatorModel.INCUBATED;
						RefreshView();
					}
				})
				.AddTo(gameObject);
		}

		private void SetHints()
		{
			// The counters restart from zero on each call, so repeated update events do not add
			// up.
			questNum = 0;
			mailNum = 0;
			user.hints.ForEach(delegate(VoHint x)
			{
				if (x.hintId == 2)
				{
					view.SetHasNewQuest(x.amount > 0);
					hasNewQuest = x.amount > 0;
					// Quests with more completions than rewards are counted only when the
					// new-quest hint is zero; for example, two pending achievements and one
					// pending daily task give questNum 3 and a badge showing 3.
					if (x.amount == 0)
					{
						user.achievements.ForEach(delegate(VoQuest quest)
						{
							if (quest.completedTimes > quest.rewardedTimes)
							{
								questNum++;
							}
						});
						user.dailyTasks.ForEach(delegate(VoQuest quest)
						{
							if (quest.completedTimes > quest.rewardedTimes)
							{
								questNum++;
							}
						});
						user.eventTasks.ForEach(delegate(VoQuest quest)
						{
							if (quest.completedTimes > quest.rewardedTimes)
							{
								questNum++;
							}
						});
						user.mealTasks.ForEach(delegate(VoQuest quest)
						{
							if (quest.completedTimes > quest.rewardedTimes)
							{
								questNum++;
							}
						});
						view.SetHandleQuest(questNum > 0, questNum);
					}
				}
				if (x.hintId == 3)
				{
					// Remembered so that OnBuyShard knows whether to clear the hint with hintId 3.
					hasNewShard = x.amount > 0;
					view.SetHasNewShard(x.amount > 0);
				}
			});
		}

		private void RefreshView()
		{
			// Both effects are hidden first, so only the branch matching the status shows one
			// again; a null incubator leaves both hidden.
			dispatcher.Dispatch(GlobalEvent.HideIncubatingEffect);
			dispatcher.Dispatch(GlobalEvent.HideIncubatedEffect);
			VoUserIncubator userIncubator = user.userIncubator;
			if (userIncubator == null)
			{
				return;
			}
			switch (userIncubator.status)
			{
			case IncubatorModel.NOT_ENOUGH:
				view.SetStatusNotEnough();
				view.SetEgg(null);
				break;
			case IncubatorModel.NOT_START:
				view.SetStatusNotStart();
				// The egg picture comes from the TbIncubator row whose level equals the user's
				// incubator level.
				view.SetEgg(CfgService._sheets.TbIncubator.Find((XlsIncubator x) => x.level == userIncubator.level).pictureNum);
				break;
			case IncubatorModel.INCUBATING:
				view.SetStatusIncubating();
				view.SetEgg(CfgService._sheets.TbIncubator.Find((XlsIncubator x) => x.level == userIncubator.level).pictureNum);
				// Removes any TimerManager entry for tid before RefreshCD starts a new countdown.
				TimerManager.Remove(tid);
				RefreshCD();
				dispatcher.Dispatch(GlobalEvent.ShowIncubatingEffect);
				break;
			case IncubatorModel.INCUBATED:
				view.SetStatusIncubated();
				view.SetEgg(CfgService._sheets.TbIncubator.Find((XlsIncubator x) => x.level == userIncubator.level).pictureNum);
				dispatcher.Dispatch(GlobalEvent.ShowIncubatedEffect);
				break;
			case IncubatorModel.COMPLETE:
				view.SetStatusComplete();
				view.SetEgg(null);
				break;
			}
		}

		private void OnGem()
		{
			dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/GemShopView");
		}

		private void OnBuyShard()
		{
			dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/ShardShopView");
			// The popup opens first; the hint is cleared only when SetHints last saw a nonzero
			// shard hint.
			if (hasNewShard)
			{
				dispatcher.Dispatch(HomeEvent.ClearHint, user.hints.Find((VoHint x) => x.hintId == 3).id);
			}
		}

		private void OnDestroy()
		{
			if (tid > 0)
			{
				TimerManager.Remove(tid);
			}
		}
	}
}
