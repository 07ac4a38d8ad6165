/*
 * When a hero dies, clears the installed skills and removes the buffs of the group in `data.from`,
 * the side whose hero died.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using UnityEngine;

namespace Beast.Battle
{

    public class HeroDieCmd : Command
    {
        public HeroDieCmd()
        {

        }

        [Inject]
        public SkillModel skillModel { get; set; }

        [Inject]
        public BuffModel buffModel { get; set; }

        public override void Execute()
        {
            var data = evt.data as HeroBattleData;
            skillModel.Clear(data.from);
            buffModel.Remove(data.from);

        }
    }
}
