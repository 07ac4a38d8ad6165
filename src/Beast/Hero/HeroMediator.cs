/*
 * Feeds the hero list screen from the user's heroes and opens the detail popup for a clicked
 * entry. The heroes field always holds exactly the list last given to the view, so a click index
 * maps straight onto it. That list is either all heroes sorted by itemId or one star's heroes in
 * user order. A UserUpdateHeroes event or a star filter of 0 rebuilds the full sorted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.Reinforcement;

namespace Beast.Hero
{
    public class HeroMediator : Mediator
    {
        [Inject]
        public HeroView view { get; set; }
        [Inject]
        public UserModel user { get; set; }
        [Inject]
        public CfgService conf { get; set; }
        [Inject]
        public HeroReinforcementModel heroModel { get; set; }
        [Inject]
        public ShardModel shardModel { get; set; }
        [Inject]
        public GlobalModel globalModel { get; set; }

        private List<object> datas = new List<object>();

        private List<VoUserHero> heroes;

        public override void OnRegister()
        {
            dispatcher.AddListener(GlobalEvent.UserUpdateHeroes, UpdateHeroListView);
            view.heroListView.OnListClick = OnHeroSelect;
            UpdateListView();
            view.onSelect += Select;
        }

        public override void OnRemove()
        {
            view.heroListView.OnListClick = null;
            view.onSelect -= Select;
            dispatcher.RemoveListener(GlobalEvent.UserUpdateHeroes, UpdateHeroListView);
        }

        private void Select(int star)
        {
            // Star 0 means no filter and shows the full list again.
            if (star == 0)
            {
                UpdateHeroListView();
            }
            else
            {
                heroes = new List<VoUserHero>();
                user.heroes.ForEach(x =>
                {
                    if (x.star == star)
                    {
                        heroes.Add(x);
                    }
                });
                view.heroListView.SetData(heroes.ConvertAll(x => (object) x));
            }
        }

        private void OnHeroSelect(int index)
        {
            if (index != -1)
            {
                // The index refers to heroes, the list last shown.
                heroModel.SelectedHeroId = heroes[index].id;
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroDetailView");
            }
        }

        private void UpdateListView()
        {
            UpdateHeroListView();
        }

        private void UpdateHeroListView()
        {
            heroes = user.heroes.OrderBy(x => x.itemId).ToList();
            List<int> heroItemIds = new List<int>();
            // Collects distinct itemIds so duplicates count once; heroes with itemIds 1, 1 and 2
            // give 2 found out of the TbHero row count.
            heroes.ForEach(x =>
            {
                if (!heroItemIds.Exists(id=> id == x.itemId))
                {
                    heroItemIds.Add(x.itemId);
                }
            });
            view.SetFound(heroItemIds.Count + "/" + CfgService._sheets.TbHero.Count);
            view.heroListView.SetData(heroes.ConvertAll(x => (object) x));
        }
    }
}
