namespace Beast.Reinforcement
{
    public enum EquipmentReinforcementEvent
    {
        LevelUp,
        LevelUpSuccess,
        LevelUpFailed,
    }
}
