/*
 * Handles arena rank rewards: finding one the user can claim, sending the claim request, and, on
 * success, storing the awarded items on the shared global model and opening the reward popup. The
 * status constants give a reward's progress, and only rewards with the finished value are offered
 * for claiming. A failed claim dispatches a notification and a failure event.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using LitJson;
using System.Collections.Generic;
using strange.extensions.injector.api;
using UnityEngine;

namespace Beast.Arena
{
    public class RewardModel : HttpModel
    {
        /// <summary>
        /// Status values compared against VoUserReward.status.
        /// </summary>
        private const int RANK_REWARD_NOT_FINISH = 0;
        private const int RANK_REWARD_FINISH = 1;
        private const int RANK_REWARD_CLAIMED = 2;

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        public RewardModel()
        {
        }

        /// <summary>
        /// 获取可领取排行奖励
        /// </summary>
        public VoUserReward GetClaimUserArenaRankReward()
        {
            // List.Find returns the first finished reward, or null when no reward is claimable.
            return user.arenaRewards.Find(x=>x.status == RANK_REWARD_FINISH);
        }

        public void Claim(int rankId)
        {
            WWWForm form = new WWWForm();
            form.Add("rank_id", rankId);
            http.Post("07003", form, false).Success(OnClaim);
        }

        private void OnClaim(JsonData res)
        {
            if(Success(res))
            {
                List<VoUserItem> rewards = new List<VoUserItem>();
                // Each award entry becomes a VoUserItem; with zero awards the list stays empty and
                // is still assigned.
                JsonData awards = res["display"]["awards"];
                if (awards.Count > 0)
                {
                    foreach (JsonData j in awards)
                    {
                        rewards.Add(j.ToObject<VoUserItem>());
                    }
                }
                // The items are stored on the shared model before the popup event is dispatched.
                globalModel.rewards = rewards;
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
                dispatcher.Dispatch(GlobalEvent.ClaimSuccess);
            }
            else
            {
                Debug.Log("Claim Rank Rward Failed.");
                dispatcher.Dispatch(GlobalEvent.Notification, "Claim rank reward failed.");
                dispatcher.Dispatch(ArenaEvent.ClaimRankRewardFailed);
            }
        }
    }
}
