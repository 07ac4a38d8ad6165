namespace Beast.Revenge
{
    public enum RevengeEvent
    {
        Revenge,
        ClaimReward,
        ClaimRewardSuccess,
        ClaimRewardFailed,
    }
}
