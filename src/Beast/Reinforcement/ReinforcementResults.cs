namespace Beast.Reinforcement
{
    /// <summary>
    /// What a hero level-up would cost and give, as HeroReinforcementModel.TryStrengthen works it out.
    /// </summary>
    public class HeroStrengthenResult
    {
        public int costId;
        public int costCount;
        public int expGet;
        public int level;
        public float progress;
        public int evolveTime;
        public int nextAtk;
        public int nextHp;
    }

    /// <summary>
    /// What one evolution step of a hero costs (HeroReinforcementModel.TryEvolve).
    /// </summary>
    public class HeroEvolveResult
    {
        public bool isValid;
        public int heroItemId;
        public int heroItemCount;
        public int costItemId;
        public int costItemCount;
        public int material1;
        public int material1Count;
        public int material2;
        public int material2Count;
    }

    /// <summary>
    /// What an equipment level-up would cost and give (EquipmentReinforcementModel.TryLevelUp).
    /// </summary>
    public class EquipmentLevelUpResult
    {
        public int costItemId;
        public int costItemCount;
        public int expGet;
        public int level;
        public float progress;
    }
}
