/*
 * Event payload for hero level-up: the target hero and the ids of the consumed heroes.
 */
using System.Collections.Generic;

namespace Beast.Reinforcement
{
    public class HeroLevelUpData
    {

        public int heroId;

        public List<int> consuemHeroIds;

    }
}
