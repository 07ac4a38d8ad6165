namespace Beast.Quest
{
    public enum QuestEvent
    {
        ClaimReward,
        ClaimRewardSuccess,
        ClaimRewardFailed,
    }
}
