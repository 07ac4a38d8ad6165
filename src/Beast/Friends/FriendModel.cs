/*
 * Each of the two claim methods posts a form holding one id to a numbered endpoint. When the
 * response passes Success, the method turns display.awards into a list of VoUserItem, stores that
 * list in globalModel.rewards, requests the reward popup and dispatches its success event. Any
 * other response dispatches only the matching failed event, and globalModel.rewards is left
 * unchanged. The rewards are stored before the popup dispatch, so they are already set when the
 * popup is requested.
 */
using System.Collections.Generic;
using Beast.MVC;
using LitJson;
using Beast.Data;
using UnityEngine;
using Facebook.Unity;
using Beast.Common;

namespace Beast.Friends
{
    public class FriendModel : HttpModel
    {
        [Inject] public GlobalModel globalModel { set; get; }

        public void ClaimFriendTaskReward(int id)
        {
            WWWForm lFormData = new WWWForm();
            lFormData.Add("id", id);
            http.Post("13002", lFormData, false).Success(
                res =>
                {
                    if (Success(res))
                    {
                        List<VoUserItem> rewards = new List<VoUserItem>();
                        var rewardList = res["display"]["awards"];
                        // An empty awards array leaves rewards empty, and the reward popup is
                        // still requested.
                        if (rewardList.Count > 0)
                        {
                            foreach (JsonData i in rewardList)
                            {
                                rewards.Add(i.ToObject<VoUserItem>());
                            }
                        }

                        globalModel.rewards = rewards;
                        dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
                        dispatcher.Dispatch(FriendEvent.ClaimFriendTaskRewardSuccess);
                    }
                    else
                    {
                        dispatcher.Dispatch(FriendEvent.ClaimFriendTaskRewardFailed);
                    }
                }
            );
        }

        /// <summary>
        /// Follows the same flow as ClaimFriendTaskReward, but uses endpoint 13003, the
        /// facebook_friend_invite_id form key and the milestone success and failure events.
        /// </summary>
        public void ClaimMileStonesReward(int id)
        {
            WWWForm lFormData = new WWWForm();
            lFormData.Add("facebook_friend_invite_id", id);
            http.Post("13003", lFormData, false).Success(
                res =>
                {
                    if (Success(res))
                    {
                        List<VoUserItem> rewards = new List<VoUserItem>();
                        var rewardList = res["display"]["awards"];
                        if (rewardList.Count > 0)
                        {
                            foreach (JsonData i in rewardList)
                            {
                                rewards.Add(i.ToObject<VoUserItem>());
                            }
                        }

                        globalModel.rewards = rewards;
                        dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
                        dispatcher.Dispatch(FriendEvent.ClaimMileStonesRewardSuccess);
                    }
                    else
                    {
                        dispatcher.Dispatch(FriendEvent.ClaimMileStonesRewardFailed);
                    }
                }
            );
        }
    }
}
