/*
 * Installs the skills of a hero entering the fight into SkillModel for its side. `data.from` names
 * the side and `data.value` the hero id, which is looked up in that side's roster in BattleModel.
 * In World battles the opponent gets only the first entry of the hero's own skill list, at level
 * 0. Arena battles, and the self side in any battle, install skill slots 1 and 2 from the hero
 * config table at the hero's evolve count.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using UnityEngine;

namespace Beast.Battle
{

    public class HeroGoFightCmd : Command
    {
        public HeroGoFightCmd()
        {

        }

        [Inject]
        public SkillModel skillModel { get; set; }

        [Inject]
        public CfgService conf { get; set; }

        [Inject]
        public BattleModel battleModel { get; set; }

        public override void Execute()
        {
            var data = evt.data as HeroBattleData;
            int group = data.from;

            int heroId = data.value;

            // Any group other than SELF reads the opponent roster.
            var hero = (group == CommonDict.D1_FIGHT_OBJECT_SELF ? battleModel.self : battleModel.opponent).
                heroes.Find(x => { return heroId == x.hero.id; }).hero;

            if (battleModel.battleType == BattleType.World && group != CommonDict.D1_FIGHT_OBJECT_SELF)
            {
                // A hero with no skill list, or an empty one, installs nothing.
                if (hero.skills != null && hero.skills.Length > 0)
                {
                    skillModel.InstallSkill(
                        group,
                        hero.skills[0],
                        0
                    );
                }
            }

            else if (battleModel.battleType == BattleType.Arena || group == CommonDict.D1_FIGHT_OBJECT_SELF)
            {
                // The config row is matched by the hero's item id, not its hero id. If no row
                // matches, no skills are installed.
                XlsHero config = conf.sheets.TbHero.Find(x => { return x.id == hero.itemId; });
                if (config != null)
                {
                    // A slot id of 0 or less means the slot is empty.
                    if (config.skillId1 > 0)
                    {
                        skillModel.InstallSkill(
                        group,
                        config.skillId1,
                        hero.evolveCount);
                    }

                    if (config.skillId2 > 0)
                    {
                        skillModel.InstallSkill(
                        group,
                        config.skillId2,
                        hero.evolveCount);
                    }
                }

            }
        }

    }
}
