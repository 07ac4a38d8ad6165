/*
 * Connects the hero detail popup to the hero reinforcement model. The view's button events open
 * the enhance or level-up popups. The view is refilled from model.SelectedHero on registration, on
 * each hero update event and whenever the object is re-enabled. Each fill sets the hero with its
 * team slot position, then looks up its skills for the current evolution count.
 */
using Beast.Common;
using Beast.Data;
using UnityEngine;

namespace Beast.Reinforcement
{
    public class HeroDetailViewMediator : Beast.MVC.Mediator
    {
        [Inject]
        public HeroDetailView view { get; set; }

        [Inject]
        public HeroReinforcementModel model { get; set; }

        /// <summary>
        /// Set in OnRegister so OnEnable does not fill the view before registration has run.
        /// </summary>
        private bool registered;

        public override void OnRegister()
        {
            base.OnRegister();

            view.onEnhance.AddListener(() =>
            {
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroEnhanceView");
            });
            view.onUpgrade.AddListener(() =>
            {
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroLevelupView");
            });

            dispatcher.AddListener(GlobalEvent.UserUpdateHeroes, InitView);

            registered = true;
            InitView();
        }

        private void OnEnable()
        {
            if (registered)
            {
                InitView();
            }
        }

        private void InitView()
        {
            // Finds the team slot holding the selected hero by id; a hero outside the team gets
            // -1, which hides the slot label.
            var slot = model.user.heroTeam.Find(x => x.hero != null && x.hero.id == model.SelectedHero.id);
            if (slot != null)
            {
                view.SetHero(model.SelectedHero, slot != null ? slot.pos : -1);
            }
            else
            {
                view.SetHero(model.SelectedHero, -1);
            }
            SetSkill();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // RemoveAllListeners clears every listener on these view events, not only the two
            // added in OnRegister.
            view.onEnhance.RemoveAllListeners();
            view.onUpgrade.RemoveAllListeners();

            dispatcher.RemoveListener(GlobalEvent.UserUpdateHeroes, InitView);
        }

        private void SetSkill()
        {
            int id = model.SelectedHero.itemId;
            string skillName1 = string.Empty;
            string skillName2 = string.Empty;
            string des1 = string.Empty;
            string skillEffect1 = string.Empty;
            string skillEffect2 = string.Empty;

            XlsHero hero = CfgService._sheets.TbHero.Of(id);
            // Skill rows must match both the hero's skill id and a skillLevel equal to its
            // evolveCount; a missing row leaves that skill's strings empty.
            var haveSkill1 = CfgService._sheets.TbHeroSkill.Find(x => model.SelectedHero.evolveCount == x.skillLevel && x.id == hero.skillId1);
            var haveSkill2 = CfgService._sheets.TbHeroSkill.Find(x => model.SelectedHero.evolveCount == x.skillLevel && x.id == hero.skillId2);
            if (haveSkill1 != null )
            {
                skillName1 = haveSkill1.skillName;
                des1 = haveSkill1.skillDescribe;
                skillEffect1 = haveSkill1.skillEffcts;

            }
            // Only the first skill supplies a description; the second adds its name and effect.
            if (haveSkill2 != null)
            {
                skillName2 = haveSkill2.skillName;

                skillEffect2 = haveSkill2.skillEffcts;
            }
            view.SetSkills(skillName1, skillName2, des1, skillEffect1, skillEffect2);
        }
    }
}
