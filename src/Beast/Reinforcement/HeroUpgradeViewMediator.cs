using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using UnityEngine;

namespace Beast.Reinforcement
{
    public class HeroUpgradeViewMediator : Beast.MVC.Mediator
    {
        [Inject]
        public HeroUpgradeView ViewComponent { set; get; }

        [Inject]
        public UserModel user { set; get; }

        [Inject]
        public HeroReinforcementModel reinforceModel { set; get; }

        private VoUserHero hero;//强化的英雄
        private int level;
        private int maxLevel;
        private HeroStrengthenResult result;


        public HeroUpgradeViewMediator():base()
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();
            ViewComponent.OnOk += OnOk;
            dispatcher.AddListener(GlobalEvent.UserUpdateHeroes, OnUpdateHeroes);
            hero = reinforceModel.SelectedHero;
            level = hero.level;
            maxLevel = hero.maxLevel;
            VoUserHeroSlot slot = reinforceModel.user.heroTeam.Find(x => { return x.hero != null && x.hero.id == hero.id; });
            ViewComponent.SetHero(hero, slot != null ? slot.pos : -1);
            InitializedList();

            dispatcher.AddListener(HeroReinforcementEvent.LevelUpSuccess, OnLevelUpSuccess);
            dispatcher.AddListener(HeroReinforcementEvent.EvolveSuccess, OnEvolveSuccess);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ViewComponent.OnOk -= OnOk;
            dispatcher.RemoveListener(GlobalEvent.UserUpdateHeroes, OnUpdateHeroes);
            dispatcher.RemoveListener(HeroReinforcementEvent.LevelUpSuccess, OnLevelUpSuccess);
            dispatcher.RemoveListener(HeroReinforcementEvent.EvolveSuccess, OnEvolveSuccess);
        }

        private void OnUpdateHeroes()
        {
            if (hero != null)
            {
                Debug.Log("Show result...");
                hero = user.heroes.Find(x => { return x.id == hero.id; });
                VoUserHeroSlot slot = reinforceModel.user.heroTeam.Find(x => { return x.hero != null && x.hero.id == hero.id; });
                ViewComponent.SetHero(hero, slot != null ? slot.pos : -1);
                InitializedList();
            }

        }

        private void OnLevelUpSuccess()
        {
            Debug.Log("hero max level:" + maxLevel + "," + reinforceModel.SelectedHero.maxLevel);
            Debug.Log("hero level:" + level + "," + reinforceModel.SelectedHero.level);
            if (maxLevel < reinforceModel.SelectedHero.maxLevel)
            {
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroLevelUpResultView");
                maxLevel = reinforceModel.SelectedHero.maxLevel;
            }
            else if (level < reinforceModel.SelectedHero.level)
            {
                level = reinforceModel.SelectedHero.level;
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroLevelUpResultView");
            }
        }

        private void OnEvolveSuccess()
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroReinforceResultView");
        }

        /// <summary>
        /// 是否自由的，不在队伍上的
        /// </summary>
        /// <returns><c>true</c>, if freedom was ised, <c>false</c> otherwise.</returns>
        /// <param name="hero">Hero.</param>
        private bool IsFreedom(VoUserHero hero)
        {
            VoUserHeroSlot slot = user.heroTeam.Find(x => { return x.hero == null ? false : x.hero.id == hero.id; });
            return slot == null;
        }


        /// <summary>
        /// 初始化可选英雄列表
        /// </summary>
        private void InitializedList()
        {
            result = new HeroStrengthenResult();
            List<VoUserHero> optionalList = user.heroes.FindAll(x => { return x.id != hero.id && IsFreedom(x); });
            List<object> listData = new List<object>();
            optionalList.SortByStar().ForEach(vo =>
            {
            DataHeroRender data = new DataHeroRender();
            data.vo = vo;
            data.OnUpdatedData = (selectHerodata) =>
           {
               List<int> consumeIds = new List<int>();
               ViewComponent.pn.Data.ForEach(r => { var d = r as DataHeroRender; if (d.select) consumeIds.Add(d.vo.id); });
               if (consumeIds.Count > 0)
               {
                   if (selectHerodata.vo.itemId == hero.itemId)
                   {
                       if (selectHerodata.select)
                       {
                           result.evolveTime++;
                           Debug.Log("evolve time ++");
                       }
                       else
                       {
                           Debug.Log("evolve time --");
                           result.evolveTime--;
                       }

                       if (result.evolveTime <= selectHerodata.vo.star)
                       {
                           result = reinforceModel.TryStrengthen(hero.id, consumeIds);
                           ViewComponent.SetTryUpgrade(result.costId, result.costCount, result.expGet, (result.level > hero.level ? 1f : result.progress), result.level, hero.evolveCount, result.evolveTime, result.nextAtk, result.nextHp);
                       }
                       else
                       {
                           dispatcher.Dispatch(GlobalEvent.Notification, "This hero can not continue to evolve!");
                           selectHerodata.OnCancel.TryCall();
                       }
                   }
                   else {
                       result = reinforceModel.TryStrengthen(hero.id, consumeIds);
                       ViewComponent.SetTryUpgrade(result.costId, result.costCount, result.expGet, (result.level > hero.level ? 1f : result.progress), result.level, hero.evolveCount, result.evolveTime, result.nextAtk, result.nextHp);
                   }
               }
               else
               {
                   result = new HeroStrengthenResult();
                   ViewComponent.SetTryUpgrade(result.costId, result.costCount, result.expGet, result.progress, hero.level, hero.evolveCount,result.evolveTime, hero.atk, hero.hp);
               }
           };
            listData.Add(data);
                   }
                );
            ViewComponent.pn.Initialized(listData, 0);
        }


        private void OnOk()
        {
            reinforceModel.HeroDataBefore = new VoUserHero();
            reinforceModel.HeroDataBefore.atk = reinforceModel.SelectedHero.atk;
            reinforceModel.HeroDataBefore.hp = reinforceModel.SelectedHero.hp;
            reinforceModel.HeroDataBefore.maxLevel = reinforceModel.SelectedHero.maxLevel;

            if (ViewComponent.pn.Data != null)
            {
                bool hasSuperHero = false;
                List<int> consumeHeroIds = new List<int>();
                ViewComponent.pn.Data.ForEach(x =>
                    {
                        DataHeroRender data = x as DataHeroRender;
                        if (data.select)
                        {
                            if (data.vo.star >= 3)
                            {
                                hasSuperHero = true;
                            }
                            consumeHeroIds.Add(data.vo.id);
                        }
                    });
                if (consumeHeroIds.Count == 0)
                {
                    dispatcher.Dispatch(GlobalEvent.Notification, "More than one hero must be selected!");
                    return;
                }

                HeroLevelUpData levelUpData = new HeroLevelUpData();
                levelUpData.heroId = hero.id;
                levelUpData.consuemHeroIds = consumeHeroIds;
                if (hasSuperHero)
                {
                    dispatcher.Dispatch(GlobalEvent.Notification, new NSBody()
                        {
                            content = "Are you sure to consume three-star or more higher star hero? ",
                            style = NSStyle.Gift
                            | NSStyle.CanBeClose
                            | NSStyle.TipsToggle,
                            callback = (s) =>
                            {
                                dispatcher.Dispatch(HeroReinforcementEvent.LevelUp, levelUpData);
                            }
                        });
                }
                else
                {
                    dispatcher.Dispatch(HeroReinforcementEvent.LevelUp, levelUpData);
                }
            }
            else
            {
                Debug.Log("More than one hero must be selected!");
            }

        }

    }
}
