/*
 * Event payload for hero evolve: the hero to evolve and the hero consumed.
 */
namespace Beast.Reinforcement {
    public class HeroEvolveData
    {
        public int heroId;
        public int consuemHeroId;
    }
}
