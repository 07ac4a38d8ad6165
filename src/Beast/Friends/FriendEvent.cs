/*
 * Claim events for friend task rewards and milestone rewards, each with Success and Failed
 * results.
 */
namespace Beast.Friends
{
    public enum FriendEvent
    {

        ClaimFriendTaskReward,

        ClaimFriendTaskRewardSuccess,

        ClaimFriendTaskRewardFailed,

        ClaimMileStonesReward,

        ClaimMileStonesRewardSuccess,

        ClaimMileStonesRewardFailed
    }
}
