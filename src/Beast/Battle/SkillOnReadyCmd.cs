/*
 * Handles a skill-ready event. Right-group skills and left-group passive skills are cast at once
 * through SkillModel.PerformanceSkill. A ready left-group initiative skill is not cast here; it
 * only dispatches GUIEvent.UpdateSuper with true.
 */
using System.Linq;
using strange.extensions.command.api;
using Beast.MVC;
using Beast.Data;

namespace Beast.Battle
{
    public class SkillOnReadyCmd : Command
    {
        [Inject]
        public BattleConf bconf { get; set; }
        [Inject]
        public SkillModel skillModel { get; set; }

        public override void Execute()
        {
            HeroBattleData bdata = evt.data as HeroBattleData;
            Skill s = bdata.skill;
            if (bdata.from == GroupUtils.LEFT)
            {
                if (s.initiativePassive == FieldConst.PASSIVE)
                {
                    skillModel.PerformanceSkill(bdata.from, s.id);
                }
                else
                {
                    dispatcher.Dispatch(GUIEvent.UpdateSuper, true);
                }
            }
            else
            {
                skillModel.PerformanceSkill(bdata.from, s.id);
            }
        }
    }
}
