/*
 * Message payload for hero events: source group, target, event type, amount, and an optional
 * skill.
 */
using Beast.MVC;

namespace Beast.Battle
{
    public class HeroBattleData
    {
        public int from;
        public int to;
        public int type;
        public int value;
        public Beast.Data.Skill skill;
    }
}
