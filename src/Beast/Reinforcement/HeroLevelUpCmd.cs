/*
 * Handles the hero level-up event: LevelUp runs with the hero and the consumed heroes only if
 * LevelUpVerify accepts them, with no action here on failure.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Reinforcement {
    public class HeroLevelUpCmd : Command
    {
        [Inject]
        public HeroReinforcementModel model { get; set; }

        public override void Execute()
        {
            var data = evt.data as HeroLevelUpData;
            if (model.LevelUpVerify(data.heroId, data.consuemHeroIds)) 
            {
                model.LevelUp(data.heroId, data.consuemHeroIds);
            }
        }
    }


}
