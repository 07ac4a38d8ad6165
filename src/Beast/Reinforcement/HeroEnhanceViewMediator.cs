/*
 * Drives the hero evolve popup. On register it takes the hero chosen in HeroReinforcementModel and
 * fills the view with current stats, the next-evolve preview and the material and coin
 * requirements, remembering which requirements are met. The add slot opens the hero list, whose
 * pick returns as SelectedEnhanceConsumeHero and is kept as selectedHero. Confirming checks the
 * stored flags, snapshots the old stats into the model and dispatches Evolve. When the user's
 * heroes update while the popup is visible, it opens the result view, reloads the hero and
 * refreshes every section.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.MVC;

namespace Beast.Reinforcement
{
    public class HeroEnhanceViewMediator : Mediator
    {
        [Inject]
        public HeroEnhanceView ViewComponent { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public HeroReinforcementModel reinforceModel { get; set; }

        List<int> costList;

        VoUserHero enhanceHero;

        /// <summary>
        /// Written by SetEvloveInfo. enoughCost and enoughMaterial change only when an evolve step
        /// is valid, so otherwise they keep earlier values (false at start).
        /// </summary>
        bool enhanceAble;
        bool enoughCost;
        bool enoughMaterial;

        /// <summary>
        /// Hero picked to be consumed; null means none. It is reset to null after every full
        /// refresh.
        /// </summary>
        VoUserHero selectedHero;

        public override void OnRegister()
        {
            base.OnRegister();
            ViewComponent.OnAddHero += ShowEnhanceConsumeHeros;
            ViewComponent.onOk += OnOk;
            enhanceHero = reinforceModel.SelectedHero;
            dispatcher.AddListener(ReinforceEvent.SelectedEnhanceConsumeHero, OnSelectedEnhanceConsumeHero);
            dispatcher.AddListener(GlobalEvent.UserUpdateHeroes, OnUpdateHeroes);
            InitView();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ViewComponent.OnAddHero -= ShowEnhanceConsumeHeros;
            ViewComponent.onOk -= OnOk;
            // Mirrors the listeners added in OnRegister; the two lists must stay in step.
            dispatcher.RemoveListener(ReinforceEvent.SelectedEnhanceConsumeHero, OnSelectedEnhanceConsumeHero);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateHeroes, OnUpdateHeroes);
        }

        void InitView()
        {
            ViewComponent.SetInfo(enhanceHero, GetFirstSkillName(enhanceHero.itemId));
            SetEvloveInfo();
            SetNextInfo();
            selectedHero = null;
            ViewComponent.SetConsumeHero(selectedHero);
        }

        /// <summary>
        /// Looks up the hero row by item id and returns its first skill's name. Both the current
        /// and the next skill lines use it, so both show the same name.
        /// </summary>
        string GetFirstSkillName(int heroId)
        {
            var hero = CfgService._sheets.TbHero.Of(heroId);
            var skill = CfgService._sheets.TbHeroSkill.Of(hero.skillId1);
            return skill.skillName;
        }

        /// <summary>
        /// Asks the model for the next evolve step at the current evolve count; when none is valid,
        /// materials, cost and flags are left as they were. A material the user has no entry for
        /// counts as 0 held: needing 3 shows 0/3, and enoughMaterial becomes false.
        /// </summary>
        void SetEvloveInfo()
        {
            var evolve = reinforceModel.TryEvolve(enhanceHero.id, enhanceHero.evolveCount);
            enhanceAble = evolve.isValid;
            if (!enhanceAble) return;
            var m1 = user.heroEvolveMaterials.Find(x => x.itemId == evolve.material1);
            var m2 = user.heroEvolveMaterials.Find(x => x.itemId == evolve.material2);
            int have1 = m1 == null ? 0 : m1.amount, have2 = m2 == null ? 0 : m2.amount;
            ViewComponent.SetMaterial1(CfgService._sheets.TbMaterial.Of(evolve.material1).iconNumber, have1, evolve.material1Count);
            ViewComponent.SetMaterial2(CfgService._sheets.TbMaterial.Of(evolve.material2).iconNumber, have2, evolve.material2Count);
            ViewComponent.SetCost(evolve.costItemId, evolve.costItemCount);
            enoughMaterial = have1 >= evolve.material1Count && have2 >= evolve.material2Count;
            enoughCost = user.coin.Enough(evolve.costItemCount);
        }

        void SetNextInfo()
        {
            // Per-evolve cap increase from config; with maxLevel 30 and a value of 10, the preview
            // shows 40.
            var addLevel = CfgService._sheets.TbConfig.Find((x) => x.key == "HERO_MAX_LEVEL_INCREASE").value;
            var nextLevel = enhanceHero.maxLevel + addLevel;
            var nextAtk = 0;
            var nextHp = 0;
            var evol = CfgService._sheets.TbHeroEvolve.Of(enhanceHero.itemId);
            // The config holds cumulative bonuses, so the next step's gain is the new total minus
            // the previous one. With plusHpOne 100 and plusHpTwo 250, a hero at evolveCount 1
            // gains 150. Counts outside 0–4 leave both gains at 0.
            switch (enhanceHero.evolveCount)
            {
                case 0:
                    nextHp = evol.plusHpOne;
                    nextAtk = evol.plusAtkOne;
                    break;
                case 1:
                    nextHp = evol.plusHpTwo - evol.plusHpOne;
                    nextAtk = evol.plusAtkTwo - evol.plusAtkOne;
                    break;
                case 2:
                    nextHp = evol.plusHpThree - evol.plusHpTwo;
                    nextAtk = evol.plusAtkThree - evol.plusAtkTwo;
                    break;
                case 3:
                    nextHp = evol.plusHpFour - evol.plusHpThree;
                    nextAtk = evol.plusAtkFour - evol.plusAtkThree;
                    break;
                case 4:
                    nextHp = evol.plusHpFive - evol.plusHpFour;
                    nextAtk = evol.plusAtkFive - evol.plusAtkFour;
                    break;
            }
            // Negative differences are clamped so the preview never shows a drop.
            nextHp = nextHp < 0 ? 0 : nextHp;
            nextAtk = nextAtk < 0 ? 0 : nextAtk;
            var finalHp = enhanceHero.hp + nextHp;
            var finalAtk = enhanceHero.atk + nextAtk;
            ViewComponent.SetInfoNext(nextLevel, finalAtk, finalHp, GetFirstSkillName(enhanceHero.itemId));

        }

        /// <summary>
        /// Checks run in this order and stop at the first failure, so only one message shows; the
        /// flags come from the last SetEvloveInfo.
        /// </summary>
        void OnOk()
        {
            if (selectedHero == null)
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "Please select a hero.");
                return;
            }
            if (!enoughCost)
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "popup.gold.failure.together".i18n());
                return;
            }
            if (!enoughMaterial)
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "Need more materials.");
                return;
            }
            if (!enhanceAble)
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "Max Level");
                return;
            }
            // Old atk, hp and maxLevel are stored in the model before the request; the result
            // mediators subtract them to show the gains.
            reinforceModel.HeroDataBefore = new VoUserHero();
            reinforceModel.HeroDataBefore.atk = enhanceHero.atk;
            reinforceModel.HeroDataBefore.hp = enhanceHero.hp;
            reinforceModel.HeroDataBefore.maxLevel = enhanceHero.maxLevel;
            var data = new HeroEvolveData();
            data.heroId = enhanceHero.id;
            data.consuemHeroId = selectedHero.id;
            dispatcher.Dispatch(HeroReinforcementEvent.Evolve, data);
        }

        void ShowEnhanceConsumeHeros()
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroesView");
        }

        void ShowMaterialInfo()
        {
            dispatcher.Dispatch(ReinforceEvent.ShowMaterialInfo);
        }

        void OnSelectedEnhanceConsumeHero(strange.extensions.dispatcher.eventdispatcher.api.IEvent e)
        {
            selectedHero = e.data as VoUserHero;
            ViewComponent.SetConsumeHero(selectedHero);
        }

        void OnUpdateHeroes()
        {
            // Reacts only while this popup is active and holds a hero, so hero updates elsewhere
            // don't open the result popup.
            if (enhanceHero != null && ViewComponent.gameObject.activeInHierarchy)
            {
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroReinforceResultView");
                // Reloads the hero by id from the user's list so the refreshed view shows
                // post-evolve values.
                enhanceHero = user.heroes.Find((x) => x.id == enhanceHero.id);
                ViewComponent.SetInfo(enhanceHero, GetFirstSkillName(enhanceHero.itemId));
                SetNextInfo();
                SetEvloveInfo();
                selectedHero = null;
                ViewComponent.SetConsumeHero(selectedHero);
            }

        }
    }
}
