/*
 * Invite reward record: an invite config id and a bool status.
 */
namespace Beast.Data
{
	public class VoInviteReward : AbstractPropUser
	{
		public int facebookFriendInviteId;
		public bool status;
	}
}
