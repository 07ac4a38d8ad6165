/*
 * Sends a revenge reward claim to the server and handles the reply. ClaimReward posts the revenge
 * id and the ranks joined by commas; for example, ranks 1 and 3 become "1,3". On success it
 * converts each display.awards entry to a VoUserItem, stores the list on GlobalModel, opens the
 * reward popup and dispatches the claim-success events. On failure it dispatches
 * ClaimRewardFailed.
 */
using UnityEngine;
using System.Collections.Generic;
using Beast.MVC;
using LitJson;
using Beast.Common;
using Beast.Data;

namespace Beast.Revenge {
    public class RevengeModel : HttpModel {
        [Inject]
        public GlobalModel globalModel { get; set; }

        public void ClaimReward(DataClaimReward data) {
            WWWForm postData = new WWWForm();
            postData.Add("revenge_id", data.revangeId);
            postData.Add("rank_list", string.Join(",", Listf.Map(data.rankList, x => x.ToString()).ToArray()));

            http.Post("07008", postData, false)
                .Success(res => {
                    if (Success(res)) {
                        var result = new List<VoUserItem>();
                        var items = res["display"]["awards"];
                        if (items.Count > 0) {
                            foreach (JsonData item in items) {
                                result.Add(item.ToObject<VoUserItem>());
                            }
                        }
                        globalModel.rewards = result;
                        dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
                        dispatcher.Dispatch(GlobalEvent.ClaimSuccess);
                        dispatcher.Dispatch(RevengeEvent.ClaimRewardSuccess);
                    } else {
                        dispatcher.Dispatch(RevengeEvent.ClaimRewardFailed);
                    }
                });
        }
    }
}
