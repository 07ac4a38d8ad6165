/*
 * Holds the incubator commands and model. Most commands read the user's current incubator id from
 * UserModel and call one IncubatorModel method, which posts that id to the server. FinishCmd first
 * checks the gem balance. On success, Finish and ClaimIncubatorReward copy the awards into
 * GlobalModel.rewards, load the Incubator scene and dispatch ClaimSuccess, while Start dispatches
 * StartSuccess. The model also derives the remaining time, the completion flag, and the cost item
 * id and count from the incubator's level row.
 */
using System;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.Tutorial;
using Beast.Utils;
using LitJson;
using UnityEngine;

namespace Beast.Home
{

	public class ClaimRewardCmd : Command
	{
		[Inject]
		public UserModel user { get; set; }

		[Inject]
		public IncubatorModel model { get; set; }

		public override void Execute()
		{
            model.ClaimIncubatorReward(user.userIncubator.id);
		}
	}

    public class ClearHintsCmd : Command
    {
        [Inject]
        public IncubatorModel model { get; set; }

        public override void Execute()
        {
            model.CleatHints((int)evt.data);
        }
    }

	public class FinishCmd : Command
	{
		[Inject]
		public IncubatorModel model { get; set; }

		[Inject]
		public UserModel user { get; set; }

		public override void Execute()
		{
			// The event data carries the gem amount needed. Below that amount, a notification is
			// shown instead, and its callback opens the gem shop popup.
			var requiredAmount = (int)evt.data;
			if (user.gem.amount >= requiredAmount)
			{
				model.Finish(user.userIncubator.id);
			}
			else
			{
				var body = new NSBody { style = NSStyle.dual_reward, content = "Need more gems!",
					callback = s => {
						dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/GemShopView");
					}
				};
				dispatcher.Dispatch(GlobalEvent.Notification, body);
			}
		}
	}

    public class HomeLaunchCmd : Command
    {
		[Inject]
		public TutorialModel tutorialModel { get; set; }

		public override void Execute()
		{
			// The world tutorial is checked first, so at most one tutorial view is created.
			if (tutorialModel.HasTWorld())
			{
				// Requires an active object named Root, since GameObject.Find returns null
				// otherwise.
				UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/TutorialWorldView"), GameObject.Find("Root").transform);
			}
			else if (tutorialModel.HasTIncubator())
			{
				UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/TutorialIncubatorView"), GameObject.Find("Root").transform);
			}
		}
	}

	public class StartIncubatorCmd : Command
	{
		[Inject]
		public IncubatorModel model { get; set; }
		[Inject]
		public UserModel user { get; set; }

		public override void Execute()
		{
			model.Start(user.userIncubator.id);
		}
	}

	public class EggInfo
	{
		
	}


	public class IncubatorModel : HttpModel
	{
		[Inject]
		public CfgService cfgService { get; set; }
		[Inject]
		public UserModel userModel { get; set; }
		[Inject]
		public GlobalModel globalModel { get; set; }

        public void ClaimReward()
        {
        }

        public TimeSpan CD()
        {
            return userModel.userIncubator.endAt.Offset();
        }

        public bool IsIncubatorComplete()
        {
            return userModel.userIncubator.endAt.Expired();
        }

        public int CostItemId()
        {
            // Looks up the TbIncubator row whose id equals the incubator's level. A result of -1
            // means no row matches.
            var cfg = cfgService.sheets.TbIncubator.Find(x => x.id == userModel.userIncubator.level);
            return cfg != null ? cfg.consumeId : -1;
        }

		public int CostItemNum()
		{
			var cfg = cfgService.sheets.TbIncubator.Find(x => x.id == userModel.userIncubator.level);
			var cd = CD();
			// Cost is the rounded-up count of timeScale blocks left, times numScale. For example,
			// 125 s left with timeScale 60 and numScale 2 gives ceil(2.08) = 3, so 6 items.
			// Returns -1 if no row matches.
			return cfg == null ? -1 : Mathf.CeilToInt((float)cd.TotalSeconds / cfg.timeScale) * cfg.numScale;
		}

		public void Start(int id)
		{
			var form = new WWWForm();
			form.Add("id", id);
			// Success(res) separates an accepted response from a rejected one. A rejected one
			// raises a notification string.
			http.Post("11003", form).Success(
				(JsonData res) => {
					if (Success(res))
                    {
						dispatcher.Dispatch(IncubatorEvent.StartSuccess);
					}
					else
					{
						dispatcher.Dispatch(GlobalEvent.Notification, "Incubator start failed");
					}
				});
		}

		public void Finish(int id)
		{
			var form = new WWWForm();
			form.Add("id", id);
			http.Post("11002", form).Success(
				(JsonData res) => {
					if (Success(res))
					{
						var awards = new System.Collections.Generic.List<VoUserItem>();
						// Awards come from display.awards, and each entry is mapped to a
						// VoUserItem. An empty array leaves an empty list.
						var awardsData = res["display"]["awards"];
						if (awardsData.Count > 0)
						{
							foreach (JsonData itemData in awardsData)
							{
								awards.Add(itemData.ToObject<VoUserItem>());
							}
						}
						// Rewards are stored before LoadScene and ClaimSuccess are dispatched, so
						// the new list is already in place when those events go out.
						globalModel.rewards = awards;

						dispatcher.Dispatch(GlobalEvent.LoadScene, "Incubator");

						dispatcher.Dispatch(GlobalEvent.ClaimSuccess);
					}
					else
					{
						dispatcher.Dispatch(GlobalEvent.Notification, "Incubating complete failed");
					}
				});
		}

		public void ClaimIncubatorReward(int id)
		{
			var form = new WWWForm();
			form.Add("id", id);
			// Same request and award handling as Finish, posted to a different endpoint with its
			// own failure message.
			http.Post("11001", form).Success(
				(JsonData res) => {
					if (Success(res))
					{
						var awards = new System.Collections.Generic.List<VoUserItem>();
						var awardsData = res["display"]["awards"];
						if (awardsData.Count > 0)
						{
							foreach (JsonData itemData in awardsData)
							{
								awards.Add(itemData.ToObject<VoUserItem>());
							}
						}
						globalModel.rewards = awards;
						
						dispatcher.Dispatch(GlobalEvent.LoadScene, "Incubator");
                        
						dispatcher.Dispatch(GlobalEvent.ClaimSuccess);
					}
					else
					{
						dispatcher.Dispatch(GlobalEvent.Notification, "Claim incubator reward  failed");
					}
				});

		}

        public void CleatHints(int id)
        {
            var form = new WWWForm();
            form.Add("id", id);
            // Posts without a success handler, so nothing is dispatched whatever the reply.
            http.Post("15001", form);
        }

        /// <summary>
        /// Incubator state codes, from NOT_ENOUGH (0) to COMPLETE (4).
        /// </summary>
        public const int NOT_ENOUGH = 0;
        public const int NOT_START = 1;
        public const int INCUBATING = 2;
        public const int INCUBATED = 3;
        public const int COMPLETE = 4;

	}
}
