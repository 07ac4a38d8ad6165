/*
 * Handles the hero evolve event: Evolve runs with the payload's heroes only when EvolveVerify
 * passes, and nothing happens here otherwise.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Reinforcement {
    public class HeroEvolveCmd : Command
    {
        [Inject]
        public HeroReinforcementModel model { get; set; }

        public override void Execute()
        {
            var data = evt.data as HeroEvolveData;
            if (model.EvolveVerify(data.heroId, data.consuemHeroId))
            {
                model.Evolve(data.heroId, data.consuemHeroId);
            }
        }
    }


}
