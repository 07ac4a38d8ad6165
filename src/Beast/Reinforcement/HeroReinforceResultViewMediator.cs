/*
 * Fills the evolve result popup on register from HeroReinforcementModel. Stats come from
 * SelectedHero, gains are taken against the HeroDataBefore snapshot made before the evolve
 * request, and the skill text uses the hero's current evolve count.
 */
using Beast.MVC;
using Beast.Common;
using Beast.Data;
using UnityEngine;

namespace Beast.Reinforcement
{
    public class HeroReinforceResultViewMediator : Mediator
    {
        [Inject]
        public HeroReinforceResultView view { get; set; }

        [Inject]
        public HeroReinforcementModel model { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            Init();
            Debug.Log("Init evlove result mediator");
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        void Init()
        {
            view.SetHero(model.SelectedHero, -1);
            view.SetAtkAdd(model.SelectedHero.atk - model.HeroDataBefore.atk);
            view.SetHpAdd(model.SelectedHero.hp - model.HeroDataBefore.hp);
            // Level cap gain; a cap going from 30 to 40 gives +10.
            view.SetLvlAdd(model.SelectedHero.maxLevel - model.HeroDataBefore.maxLevel);
            SetSkill();
        }

        /// <summary>
        /// Finds the hero's two skills at a skill level equal to evolveCount and passes their
        /// effect keys to the view. A skill with no matching row leaves its key empty.
        /// </summary>
        void SetSkill()
        {
            var heroId = model.SelectedHero.itemId;
            string skill1 = string.Empty, skill2 = string.Empty;
            string des1 = string.Empty;
            string name1 = string.Empty, name2 = string.Empty;
            var hero = CfgService._sheets.TbHero.Of(heroId);
            XlsHeroSkill skillA = CfgService._sheets.TbHeroSkill.Find((x) => x.id == hero.skillId1 && x.skillLevel == model.SelectedHero.evolveCount);
            XlsHeroSkill skillB = CfgService._sheets.TbHeroSkill.Find((x) => x.id == hero.skillId2 && x.skillLevel == model.SelectedHero.evolveCount);
            if (skillA != null)
            {
                name1 = skillA.skillName;
                des1 = skillA.skillDescribe;
                skill1 = skillA.skillEffcts;
            }
            if (skillB != null)
            {
                name2 = skillB.skillName;
                skill2 = skillB.skillEffcts;
            }
            view.SetSkill(skill1,skill2);
        }

    }

}
