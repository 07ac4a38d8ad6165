/*
 * Unboxes the event's int payload as a reward range and passes it to RewardModel.Claim.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Arena{
	public class ClaimArenaRankReward : Command {
		[Inject]
		public RewardModel model{ get; set; }
		public override void Execute(){
			int range = (int)evt.data;
			model.Claim(range);
		}
	}
}
