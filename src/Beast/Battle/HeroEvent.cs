/*
 * Hero events with implicit values 0 to 7, starting at SkillReady.
 */
namespace Beast.Battle
{
    public enum HeroEvent
    {
        SkillReady,

        SkillCD,

        AllDie,

        Valid,

        Transfrom,

        Apply,

        GoFight,

        Die
    }
}
