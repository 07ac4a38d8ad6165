/*
 * Backs the hero-picking popup of the world stage setup. It turns the model's selectable heroes
 * into radio-style render entries and keeps one of them as the selected hero. From that hero it
 * fills the view's detail, cooldown, remove and skill panels. Tapping an entry reaches
 * UpdateRenderState through the entry's OnUpdateData, which moves the selection and redraws;
 * confirming dispatches SelectHero. The selected entry survives re-enabling, so a reopened popup
 * rebuilds the list and marks the same hero again by id. A selected cooldown hero gets a timer
 * callback that keeps the view's cooldown state in step with the model until the cooldown ends.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Beast.World
{
    public class WorldHeroSelectViewMediator : Mediator
    {
        /// <summary>
        /// Holds DataRadioWorldHeroRender entries typed as object, the form view.SetHeroes takes;
        /// every use casts them back.
        /// </summary>
        private List<object> heroes;
        /// <summary>
        /// Kept across OnEnable rebuilds; stays null only while no selectable hero has ever been
        /// listed.
        /// </summary>
        private DataRadioWorldHeroRender selectedHero;
        /// <summary>
        /// Id of the cooldown timer, reused for each registration, so an earlier timer has to be
        /// removed before a new one is set.
        /// </summary>
        private int tid;
        /// <summary>
        /// Lets OnEnable rebuild only after OnRegister has run the first initialization.
        /// </summary>
        private bool isInitialized = false;

        public WorldHeroSelectViewMediator()
        { }

        [Inject]
        public WorldHeroSelectView view { get; set; }

        [Inject]
        public StageModel model { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            AddEventListener();
            Initialized();
            isInitialized = true;
        }

        private void OnEnable()
        {
            if (isInitialized)
            {
                Initialized();
            }
        }

        void AddEventListener()
        {
            dispatcher.AddListener(WorldEvent.HeroCDFinishSuccess, UpdateSelectedHero);
            dispatcher.AddListener(WorldEvent.RemoveHero, Hide);
            // Confirm: a hero still on cooldown is refused with a notification; otherwise its vo
            // goes out with SelectHero, which the ready popup's mediator stores as the stage hero.
            view.OnAdd = () =>
            {
                if (selectedHero.IsCD)
                {
                    dispatcher.Dispatch(GlobalEvent.Notification, "Please unlock the hero first!");
                    return;
                }
                dispatcher.Dispatch(WorldEvent.SelectHero, selectedHero.vo);
                view.Hide();
            };
            // Dispatches RemoveHero: the ready popup's mediator clears the stage hero, and Hide
            // here closes this popup.
            view.OnRemove = () =>
            {
                dispatcher.Dispatch(WorldEvent.RemoveHero);
            };
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Unsubscribes the same two handlers that AddEventListener adds.
            dispatcher.RemoveListener(WorldEvent.HeroCDFinishSuccess, UpdateSelectedHero);
            dispatcher.RemoveListener(WorldEvent.RemoveHero, Hide);
        }

        /// <summary>A removed hero closes every copy of the popup: a second tap on the slot opens a second copy.</summary>
        void Hide()
        {
            view.Hide();
        }

        void Initialized()
        {
            // Order matters: SetSelectedHero reads the selectedHero that SetHeroes may just have
            // set.
            SetHeroes();
            SetSelectedHero();
        }

        void SetHeroes()
        {
            heroes = new List<object>();
            model.SelectableHeroes().ForEach((vo) =>
            {
                var hero = new DataRadioWorldHeroRender();
                hero.vo = vo;
                hero.OnUpdateData = (selected)=> {
                    UpdateRenderState(selected as DataRadioWorldHeroRender);
                };
                hero.IsCD = model.IsCDHero(hero.vo);
                // Only cooldown heroes get an end time, cost and unlock action; other entries keep
                // the render's defaults.
                if (hero.IsCD)
                {
                    hero.endAt = model.HeroCDEndAt(hero.vo);
                    hero.costId = 2;
                    hero.costNum = model.CostNum(hero.vo.id);
                    // UnlockHero sends the id of whichever hero is selected at the time it runs.
                    hero.unlock = UnlockHero;
                }
                // Marks the hero the stage already uses, matched by id.
                hero.isUsing = model.Hero != null && model.Hero.id == hero.vo.id;
                heroes.Add(hero);
            });
            // The first build picks the first listed hero. Later builds keep the earlier choice
            // and set select on the entry with the same id; none is marked if that hero is no
            // longer listed.
            if (selectedHero == null)
            {
                if (heroes.Count > 0)
                {
                    selectedHero = heroes[0] as DataRadioWorldHeroRender;
                    (heroes[0] as DataRadioWorldHeroRender).select = true;
                }
            }
            else {
                heroes.ForEach((x)=> {
                    var hero = (x as DataRadioWorldHeroRender);
                    if (hero.vo.id == selectedHero.vo.id)
                    {
                        hero.select = true;
                    }
                });
            }
            view.SetHeroes(heroes);
        }

        void UnlockHero()
        {
            dispatcher.Dispatch(WorldEvent.HeroCDFinish, selectedHero.vo.id);
        }

        void SetSelectedHero()
        {
            // Passes null to the view when there is no hero, then stops before any cooldown or
            // skill lookup.
            view.SetSelectedHero(selectedHero == null ? null : selectedHero.vo);
            if (selectedHero == null) return;
            if (selectedHero.IsCD)
            {
                view.SetHeroCD(true);
                SetHeroCD();
            }
            else
            {
                view.SetHeroCD(false);
            }
            if(selectedHero!=null)
                view.SetRemoveable(model.IsHeroRemoveable(selectedHero.vo));
            SetSkill();
        }

        void SetSkill()
        {
            // Skill rows must match both the config's skill id and a level equal to the hero's
            // evolveCount; for example, evolveCount 2 looks for skillLevel 2. A missing row leaves
            // its texts empty.
            var itemId = selectedHero.vo.itemId;
            string action = string.Empty, passive = string.Empty, detail = string.Empty, actionLevel = string.Empty, passiveLevel = string.Empty;
            var xlsHero = CfgService._sheets.TbHero.Of(itemId);
            var actionSkill = CfgService._sheets.TbHeroSkill.Find(x => x.id == xlsHero.skillId1 && x.skillLevel == selectedHero.vo.evolveCount);
            var passiveSkill = CfgService._sheets.TbHeroSkill.Find(x => x.id == xlsHero.skillId2 && x.skillLevel == selectedHero.vo.evolveCount);
            if (actionSkill != null)
            {
                action = actionSkill.skillName;
                detail = actionSkill.skillDescribe;
                actionLevel = actionSkill.skillEffcts;
            }
            if (passiveSkill != null)
            {
                passive = passiveSkill.skillName;
                passiveLevel = passiveSkill.skillEffcts;
            }
            view.SetSkills(action, passive, detail, actionLevel, passiveLevel);
        }

        /// <summary>
        /// Handler for HeroCDFinishSuccess: it re-reads the selected hero's cooldown from the model
        /// and sets isUnlock to the opposite. It then redraws the entry and the detail panel.
        /// </summary>
        void UpdateSelectedHero()
        {
            selectedHero.IsCD = model.IsCDHero(selectedHero.vo);
            selectedHero.isUnlock = !selectedHero.IsCD;
            if (selectedHero.IsCD)
            {
                selectedHero.endAt = model.HeroCDEndAt(selectedHero.vo);
            }
            selectedHero.OnUpdateRender.TryCall(selectedHero);
            SetSelectedHero();
        }

        void SetHeroCD()
        {
            tid = Config.TimerID.WORLD;
            // Each time the callback runs it re-checks the model; once the cooldown is over it
            // shows the ready state and removes its own timer.
            TimerManager.Register(tid, 1, () =>
            {
                if (model.IsCDHero(selectedHero.vo))
                {
                    view.SetHeroCD(true);
                }
                else
                {
                    view.SetHeroCD(false);
                    TimerManager.Remove(tid);
                }
            }, int.MaxValue);
        }

        /// <summary>
        /// Reached through an entry's OnUpdateData when that entry is tapped. The old timer is
        /// removed before SetHeroCD because both use the same tid.
        /// </summary>
        void UpdateRenderState(DataRadioWorldHeroRender selectedRenderData)
        {
            selectedHero = selectedRenderData;
            view.SetSelectedHero(selectedHero.vo);
            if (selectedHero.IsCD)
            {
                view.SetHeroCD(true);
                TimerManager.Remove(tid);
                SetHeroCD();
            }
            else
            {
                view.SetHeroCD(false);
            }
            view.SetRemoveable(model.IsHeroRemoveable(selectedHero.vo));
            // Deselects every other entry by comparing vo references and asks each one to redraw,
            // so only the tapped entry stays selected.
            heroes.ForEach((x) =>
            {
                var hero = x as DataRadioWorldHeroRender;
                if (hero.vo != selectedRenderData.vo)
                {
                    hero.select = false;
                    hero.OnUpdateRender.TryCall(hero);
                }
            });
            SetSkill();
            // Announces the previewed choice; the stage hero itself changes only on confirm.
            dispatcher.Dispatch(WorldEvent.WorldHeroPreSelect);
        }

        void OnDestroy()
        {
            // tid keeps its default 0 until SetHeroCD has run, so nothing is removed before that.
            if (tid > 0)
            {
                TimerManager.Remove(tid);
            }
        }
    }
}
