/*
 * Handles the hero shard combine event, whose data is the shard id as a boxed int; the hard cast
 * throws for any other type. Combine runs only after CombineVerify passes, otherwise the failure
 * is logged.
 */
using UnityEngine;
using Beast.Common;
using Beast.MVC;
namespace Beast.Reinforcement
{
    public class HeroShardCombineCmd : Command
    {
        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public HeroReinforcementModel heroReinforcementModel { get; set; }

        public override void Execute()
        {
            int shardId = (int)evt.data;
            if (heroReinforcementModel.CombineVerify(shardId))
            {
                heroReinforcementModel.Combine(shardId);
            }
            else {
                Debug.Log("英雄碎片合成条件不满足");
            }
        }
    }

}
