/*
 * Drives the arena hero picker. It lists the user's heroes with team members first, tracks a
 * selected hero and the target team slot, and turns the view's add and remove buttons into
 * ArenaEvent.ChangeHero requests. Initialized rebuilds the list and the selection; it runs on
 * registration, on each later enable, when the view is shown by event and after every team update.
 * pos and selectedHero are shared between that rebuild, the per-row radio callbacks and the button
 * handlers. Removal is offered only when the selected hero sits in the slot being edited, and
 * adding a hero already on the team is refused with a notification.
 */
using System.Collections.Generic;
using UnityEngine;
using Beast.Common;
using Beast.Arena;
using Beast.Data;
using Beast.MVC;
using Beast.Managers;
using System.Linq;

namespace Beast.Arena
{
    public class HeroSelectMediator : Mediator
    {
        [Inject]
        public HeroSelectView ViewComponent { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public ArenaHeroModel arenaHeroModel { get; set; }

        /// <summary>
        /// Becomes true after the first rebuild, so OnEnable rebuilds only on later enables.
        /// </summary>
        private bool isInitialized = false;

        public override void OnRegister()
        {
            base.OnRegister();
            dispatcher.AddListener(ArenaEvent.ShowHeroSelectView, ShowView);
            dispatcher.AddListener(GlobalEvent.UserUpdateHeroTeam, OnUpdateArenaHeroTeam);
            ViewComponent.OnAdd += AddHero;
            ViewComponent.OnRemove += RemoveHero;

            Initialized();

            isInitialized = true;
        }

        void OnEnable()
        {
            if (isInitialized)
            {
                Initialized();
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(ArenaEvent.ShowHeroSelectView, ShowView);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateHeroTeam, OnUpdateArenaHeroTeam);
            ViewComponent.OnAdd -= AddHero;
            ViewComponent.OnRemove -= RemoveHero;
        }

        void AddHero()
        {
            // A hero can hold only one team slot, so adding one that is already placed anywhere is
            // rejected instead of sent.
            if (IsTeamHero(selectedHero))
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "This hero is in the slot!");
                return;
            }

            var data = new ChangeHeroData();
            data.pos = pos;
            data.heroId = selectedHero.id;

            dispatcher.Dispatch(ArenaEvent.ChangeHero, data);
        }

        void RemoveHero()
        {
            // Clears the current slot: only pos is set, and heroId keeps its default value.
            var data = new ChangeHeroData();
            data.pos = pos;

            dispatcher.Dispatch(ArenaEvent.ChangeHero, data);
        }

        private VoUserHero selectedHero;

        int pos;
        private void ShowView(strange.extensions.dispatcher.eventdispatcher.api.IEvent e)
        {
            var slot = e.data as VoUserHeroSlot;
            // Initialized then overwrites pos from arenaHeroModel. It also overwrites the
            // selection whenever a hero off the team exists.
            selectedHero = slot.hero;
            pos = slot.pos;

            Initialized();
        }

        /// <summary>
        /// Team changes alter which heroes count as team members, so the list is rebuilt. If the
        /// view is showing, the removable flag is then set from team membership alone.
        /// </summary>
        private void OnUpdateArenaHeroTeam()
        {
            Initialized();
            if (ViewComponent.isActiveAndEnabled)
            {
                ViewComponent.SetRemoveable(IsTeamHero(selectedHero));
            }
        }

        private bool IsTeamHero(VoUserHero vo)
        {
            // True when any team slot holds a hero with the same id as vo.
            return user.heroTeam.Find(x => x.hero != null && x.hero.id == vo.id) == null ? false : true;
        }

        private int TeamPos(VoUserHero vo)
        {
            // Returns the pos of the last matching slot, or -1 when vo is in no slot, so comparing
            // the result with pos is false for heroes off the team.
            int pos = -1;
            user.heroTeam.ForEach(x =>
            {
                if (x.hero != null && x.hero.id == vo.id)
                {
                    pos = x.pos;
                }
            });

            return pos;
        }

        private void Initialized()
        {
            var viewData = new List<object>();

            // Team heroes come first in slot order, followed by the rest sorted by star.
            var heroes = HeroesSort(user.heroes);
            pos = arenaHeroModel.selectedSlot;
            Debug.Log("Select pos" + pos);

            // Preselects the first hero not on the team. If every hero is on the team,
            // selectedHero keeps whatever it held before this call.
            for (int i = 0; i < heroes.Count; i++)
            {
                if (!IsTeamHero(heroes[i]))
                {
                    selectedHero = heroes[i];
                    break;
                }
            }


            heroes.ForEach(vo =>
            {
                var data = new DataRadioHeroRender();
                data.vo = vo;
                // isUsing marks rows for heroes already placed in any slot.
                data.isUsing = user.heroTeam.Find(x => x.hero != null && x.hero.id == vo.id) == null ? false : true;

                // Clicking a row makes it the selection, refreshes the skills and the removable
                // state, and clears the select flag on every other row so only one stays chosen.
                data.OnUpdateData += (selected) =>
                      {
                          var selectedRenderData = selected as DataRadioHeroRender;
                          selectedHero = selectedRenderData.vo;
                          ViewComponent.SetSelectedHero(selectedHero);
                          ViewComponent.SetRemoveable((IsTeamHero(selectedHero) && TeamPos(selectedHero) == pos));

                          SetSkill();
                          viewData.ForEach(x =>
                          {
                              var render = x as DataRadioHeroRender;

                              if (render.vo != selectedRenderData.vo)
                              {
                                  render.select = false;
                                  render.OnUpdateRender?.TryCall(render);
                              }
                          });
                      };

                viewData.Add(data);
            });

            // With no selection yet, the first row is chosen; otherwise the row whose hero id
            // matches the selection is marked.
            if (selectedHero == null)
            {
                if (viewData.Count > 0)
                {
                    selectedHero = (viewData[0] as DataRadioHeroRender).vo;
                    (viewData[0] as DataRadioHeroRender).select = true;
                }
            }
            else
            {
                viewData.ForEach(x =>
                {
                    var data = x as DataRadioHeroRender;
                    if (data.vo.id == selectedHero.id)
                    {
                        data.select = true;
                    }
                });
            }

            ViewComponent.SetHeroes(viewData);
            ViewComponent.SetSelectedHero(selectedHero);

            if (selectedHero != null)
            {
                SetSkill();
                // Example: hero X sits in slot 2. Editing slot 2 with X selected allows removal.
                // Editing slot 1 does not, because TeamPos returns 2.
                ViewComponent.SetRemoveable(IsTeamHero(selectedHero) && TeamPos(selectedHero) == pos);
            }
        }

        private void SetSkill()
        {
            var heroId = selectedHero.itemId;

            var skill1Name = string.Empty;
            var skill2Name = string.Empty;
            var skill1Effect = string.Empty;
            var skill1Decribe = string.Empty;
            var skill2Effect = string.Empty;

            var xlsHero = CfgService._sheets.TbHero.Of(heroId);

            // Skill rows are matched by the hero config's skill ids and by a skill level equal to
            // the hero's evolve count. A missing row leaves that skill's texts empty.
            var skill1 = CfgService._sheets.TbHeroSkill.Find(x => x.id == xlsHero.skillId1 && x.skillLevel == selectedHero.evolveCount);
            var skill2 = CfgService._sheets.TbHeroSkill.Find(x => x.id == xlsHero.skillId2 && x.skillLevel == selectedHero.evolveCount);


            if (skill1 != null)
            {
                skill1Name = skill1.skillName;
                skill1Decribe = skill1.skillDescribe;
                skill1Effect = skill1.skillEffcts;
            }

            if (skill2 != null)
            {
                skill2Name = skill2.skillName;
                skill2Effect = skill2.skillEffcts;
            }

            // Only the first skill supplies a description.
            ViewComponent.SetSkills(skill1Name, skill2Name, skill1Decribe, skill1Effect, skill2Effect);
        }

        private List<VoUserHero> HeroesSort(List<VoUserHero> userHeroes)
        {
            // Team heroes are taken from the slots sorted by pos, skipping empty slots, not from
            // userHeroes. The remaining heroes are sorted with SortByStar and appended after them.
            var viewData = new List<VoUserHero>();
            var teamHeroes = new List<VoUserHero>();
            var normalHeroes = new List<VoUserHero>();

            userHeroes.ForEach(x =>
            {
                if (!IsTeamHero(x))
                {
                    normalHeroes.Add(x);
                }
            });

            var slots = user.heroTeam.OrderBy(x => x.pos).ToList();

            slots.ForEach(x =>
            {
                if (x.hero != null)
                {
                    teamHeroes.Add(x.hero);
                }
            });

            viewData.AddRange(teamHeroes);
            normalHeroes.SortByStar();
            viewData.AddRange(normalHeroes);

            return viewData;
        }
    }
}
