/*
 * Claims a quest reward over HTTP and turns the reply into reward events. The task_reward_id form
 * field carries the id. On a successful reply the display.awards entries are converted to
 * VoUserItem and stored in globalModel.rewards; on a failed reply only ClaimRewardFailed is
 * dispatched.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using LitJson;
using strange.extensions.command.api;
using UnityEngine;

namespace Beast.Quest
{
    public class QuestModel : HttpModel
    {
        [Inject] public GlobalModel globalModel { get; set; }

        public void ClaimReward(int id)
        {
            var formData = new WWWForm();
            formData.Add("task_reward_id", id);

            http.Post("14001", formData).Success((res) =>
            {
                if (Success(res))
                {
                    var rewards = new List<VoUserItem>();
                    var awards = res["display"]["awards"];

                    if (awards.Count > 0)
                    {
                        foreach (JsonData award in awards)
                        {
                            rewards.Add(award.ToObject<VoUserItem>());
                        }
                    }

                    // Rewards are stored before the RewardView popup is requested, so the popup
                    // can read globalModel.rewards; with no awards it gets an empty list.
                    globalModel.rewards = rewards;
                    dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
                    dispatcher.Dispatch(GlobalEvent.ClaimSuccess);
                    dispatcher.Dispatch(QuestEvent.ClaimRewardSuccess);

                }
                else
                {
                    dispatcher.Dispatch(QuestEvent.ClaimRewardFailed);
                }

            });
        }
    }
}
