using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using UnityEngine;

namespace Beast.Reinforcement
{
    public class HeroesViewMediator : Beast.MVC.Mediator
    {
        [Inject]
        public HeroesView view { set; get; }

        [Inject]
        public UserModel userModel { set; get; }

        [Inject]
        public HeroReinforcementModel heroModel { set; get; }

        public HeroesViewMediator()
            : base()
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
            view.okBtn.onClick.AddListener(OnOk);
            InitView();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.okBtn.onClick.RemoveListener(OnOk);
        }

        /// <summary>
        /// 是否自由的，不在队伍上的
        /// </summary>
        /// <returns><c>true</c>, if freedom was ised, <c>false</c> otherwise.</returns>
        /// <param name="hero">Hero.</param>
        private bool IsFreedom(VoUserHero hero)
        {
            VoUserHeroSlot slot = userModel.heroTeam.Find(x => { return x.hero == null ? false : x.hero.id == hero.id; });
            return slot == null;
        }

        private void InitView()
        {
            VoUserHero hero = heroModel.SelectedHero;
            List<VoUserHero> heroes = userModel.heroes.FindAll(x => { return x.itemId == hero.itemId && x.id != hero.id; });
            List<object> listData = new List<object>();
            if (heroes.Count > 0)
            {
                heroes.SortByStar().ForEach(vo =>
                                {
                    DataRadioHeroRender data = new DataRadioHeroRender();
                    data.vo = vo;
                    data.OnUpdateData += (selected) =>
                    {
                        DataRadioHeroRender selectedRenderData = selected as DataRadioHeroRender;
                        listData.ForEach(x =>
                        {
                            DataRadioHeroRender renderData = x as DataRadioHeroRender;
                            if (renderData.vo != selectedRenderData.vo)
                            {
                                renderData.select = false;
                                renderData.OnUpdateRender.TryCall(renderData);
                            }
                        });
                    };
                    listData.Add(data);
                });
            }
            else
            {
                view.pn.Initialized(new List<object>(), 0);
            }
            view.pn.Initialized(listData, 0);
        }

        private void OnOk()
        {
            view.Hide(null, true);
            if (view.pn.Data != null)
            {
                view.pn.Data.ForEach(x =>
                    {
                        DataRadioHeroRender data = x as DataRadioHeroRender;
                        if (data.select)
                        {
                            if (IsFreedom(data.vo))
                            {
                                dispatcher.Dispatch(ReinforceEvent.SelectedEnhanceConsumeHero, data.vo);
                            }
                            else
                            {
                                dispatcher.Dispatch(GlobalEvent.Notification, "This hero is in Arena team!");
                            }
                        }
                    });
            }
        }

    }
}
