namespace Beast.Common
{
    /* 战斗类型 */
    public enum BattleType
    {
        /* 竞技场 */
        Arena = 1,

        /* 世界 */
        World = 2,

        /* 无 */
        Nil = -1
    }
}
