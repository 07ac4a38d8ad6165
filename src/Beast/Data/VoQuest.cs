 /*
  * Quest record with task and reward ids, completed and rewarded counts, and a per-demand progress
  * list.
  */
 using System.Collections.Generic;
namespace Beast.Data
{
    public class VoQuest : AbstractPropUser
    {
        public int taskId;
        public int taskRewardId;
        public int completedTimes;
        public int rewardedTimes;
        public List<DataQuestDemand> taskDemandList;

    }
}
