/*
 * Handles a reward-claim event by casting its data to DataClaimReward (a revenge id and the ranks
 * to claim) and passing it to RevengeModel.ClaimReward.
 */
using System.Collections.Generic;
using Beast.MVC;

namespace Beast.Revenge {
    public class DataClaimReward {
        public int revangeId;
        public List<int> rankList;
    }

    public class ClaimRevengeRewardCmd : Command {
        [Inject]
        public RevengeModel model { get; set; }

        public override void Execute() {
            DataClaimReward data = evt.data as DataClaimReward;
            model.ClaimReward(data);
        }
    }
}
