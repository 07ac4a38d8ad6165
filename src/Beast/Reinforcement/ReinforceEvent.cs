namespace Beast.Reinforcement
{
    public enum ReinforceEvent
    {
        SelectedEnhanceConsumeHero,
        ShowMaterialInfo,
    }
}
