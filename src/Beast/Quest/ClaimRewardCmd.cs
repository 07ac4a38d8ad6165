/*
 * Handles a claim event by passing its payload, cast to int, to QuestModel.ClaimReward.
 */
using Beast.MVC;

namespace Beast.Quest
{
    public class ClaimRewardCmd : Command
    {
        [Inject]
        public QuestModel model { get; set; }

        public override void Execute()
        {
            model.ClaimReward((int)evt.data);
        }
    }
}
