/*
 * Unboxes the event data as an int id and passes it to FriendModel.ClaimFriendTaskReward.
 */
using Beast.Common;

namespace Beast.Friends
{
	public class ClaimFriendTaskRewardCmd : Beast.MVC.Command
	{
		[Inject] public FriendModel model { get; set; }

		public override void Execute ()
        {
            model.ClaimFriendTaskReward((int)evt.data);
        }
	}
}
