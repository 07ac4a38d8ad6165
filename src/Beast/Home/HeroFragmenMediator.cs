/*
 * Fills a hero grid and a shard grid from the user's heroes and shards, and opens a detail popup
 * when an entry is clicked. OnRegister subscribes to the hero and shard update events, hooks both
 * list click handlers and fills both lists. OnRemove clears the handlers and unsubscribes, so the
 * two must stay paired. A click stores the chosen hero id or shard item id in a model, then
 * dispatches UIPopup with the detail view path.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.MVC;
using Beast.Reinforcement;
using UnityEngine.Events;
using Beast.Data;

namespace Beast.Home
{
    public class HeroFragmenMediator : Mediator
    {
        [Inject]
        public HeroFragmentView view { get; set; }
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

        List<object> datas = new List<object>();

        public override void OnRegister()
        {
            dispatcher.AddListener(GlobalEvent.UserUpdateHeroes, UpdateHeroListView);
            dispatcher.AddListener(GlobalEvent.UserUpdateShards, UpdateFragmentListView);

            view.heroListView.OnListClick = OnHeroSelect;
            view.fragmentListView.OnListClick = OnFragmentSelect;

            UpdateListView();
        }

        public override void OnRemove()
        {
            view.heroListView.OnListClick = null;
            view.fragmentListView.OnListClick = null;

            dispatcher.RemoveListener(GlobalEvent.UserUpdateHeroes, UpdateHeroListView);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateShards, UpdateFragmentListView);
        }

        void OnHeroSelect(int index)
        {
            // An index of -1 is ignored. Any other index points straight into user.heroes, because
            // the grid was filled from that list in the same order.
            if (index != -1)
            {
                heroModel.SelectedHeroId = user.heroes[index].id;
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeroDetailView");
            }
        }

        void OnFragmentSelect(int index)
        {
            if (index != -1)
            {
                shardModel.SelectedShardItemId = user.shards[index].itemId;
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/ShardDetailView");
            }
        }

        void UpdateListView()
        {
            UpdateHeroListView();
            UpdateFragmentListView();
        }

        void UpdateHeroListView()
        {
            // ConvertAll builds a new List<object> holding the same elements in order, which keeps
            // grid positions equal to the user.heroes indices used in OnHeroSelect.
            view.heroListView.SetData(user.heroes.ConvertAll<object>(x => x));
        }

        void UpdateFragmentListView()
        {
            view.fragmentListView.SetData(user.shards.ConvertAll<object>(x => x));
        }
    }
}
