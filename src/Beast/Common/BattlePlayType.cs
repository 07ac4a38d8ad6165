namespace Beast.Common
{
    // Values: this project's own choice, the same as the PlayType enum, as ints for comparing with
    // the stages' playId.
    public static class BattlePlayType
    {
        public const int Time = (int)PlayType.Time;
        public const int Target = (int)PlayType.Target;
        public const int Limit = (int)PlayType.Limit;
    }
}
