namespace Beast.Reinforcement
{
    public enum HeroReinforcementEvent
    {
        LevelUp,
        LevelUpSuccess,
        LevelUpFailed,
        Evolve,
        EvolveSuccess,
        EvolveFailed,
        Combine,
        CombineSuccess,
        CombineFailed,
    }
}
