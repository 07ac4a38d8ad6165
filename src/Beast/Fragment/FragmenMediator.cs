/*
 * Fills the fragment grid with the user's hero shards and refills it, sorted by itemId, whenever
 * UserUpdateShards fires. When the view reports a star filter, it narrows the grid to shards of
 * that star. On a grid click, it stores the clicked shard's itemId in ShardModel and then requests
 * the shard detail popup. The shards field is the shared state: it always holds the list last
 * passed to SetData, so a click index maps back to the right shard. OnRemove undoes each
 * subscription that OnRegister makes.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.Common;
using Beast.Data;
using Beast.Reinforcement;

namespace Beast.Fragment
{
    public class FragmenMediator : Beast.MVC.Mediator
    {
        [Inject]
        public FragmentView view { set; get; }

        [Inject]
        public UserModel user { set; get; }

        [Inject]
        public CfgService conf { set; get; }

        [Inject]
        public HeroReinforcementModel heroModel { get; set; }

        [Inject]
        public ShardModel shardModel { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        /// <summary>
        /// Every path that calls SetData replaces this list first, so grid indices and list indices
        /// stay aligned.
        /// </summary>
        private List<VoUserHeroShard> shards;
        List<object> datas = new List<object>();
        /// <summary>
        /// Wires the event listener and the click handler, fills the list once, and then subscribes
        /// to the view's star filter.
        /// </summary>
        public override void OnRegister()
        {
            dispatcher.AddListener(GlobalEvent.UserUpdateShards, UpdateFragmentListView);
            view.fragmentListView.OnListClick = OnFragmentSelect;
            UpdateListView();
            view.onSelect += Select;
		}

		/// <summary>
		/// Clears the click handler and both subscriptions so the view and the dispatcher stop
		/// calling into this mediator after removal.
		/// </summary>
		public override void OnRemove()
		{
            view.fragmentListView.OnListClick = null;
            dispatcher.RemoveListener(GlobalEvent.UserUpdateShards, UpdateFragmentListView);
            view.onSelect -= Select;
        }

        /// <summary>
        /// star 0 shows all shards, sorted by itemId. Any other value keeps, in user.shards order,
        /// the shards whose TbShard row has that star; for example, star 3 keeps only shards whose
        /// TbShard row has star 3.
        /// </summary>
        private void Select(int star){
            if(star == 0){
                UpdateFragmentListView();
            }else{
                shards = new List<VoUserHeroShard>();
                user.shards.ForEach(x =>
                {
                    // Every user shard's itemId must match some TbShard id here, because the star
                    // of the found row is read directly.
                    if (CfgService._sheets.TbShard.Find(shardConf => shardConf.id == x.itemId).star == star)
                    {
                        shards.Add(x);
                    }
                });
                // The grid receives a new List<object> holding the same shard references, while
                // shards keeps the typed list used for click lookups.
                view.fragmentListView.SetData(shards.ConvertAll<object>(x =>
                                                                        {
                                                                            return x;
                                                                        }));
            }
        }

		/// <summary>
		/// An index of -1 is ignored. Otherwise the index selects from shards, which matches the
		/// order last shown in the grid.
		/// </summary>
		private void OnFragmentSelect(int index)
		{
			if (index != -1)
			{
                // The id is stored before the popup is dispatched, so it is already set when the
                // popup is requested.
                shardModel.SelectedShardItemId = shards[index].itemId;

				dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/ShardDetailView");
            }
		}

        private void UpdateListView()
        {
            UpdateFragmentListView();
        }

        private void UpdateFragmentListView()
        {
            shards = new List<VoUserHeroShard>();
            // OrderBy followed by ToList builds a new sorted list and leaves user.shards in its
            // original order.
            shards = user.shards.OrderBy(x => x.itemId).ToList();
            
            view.fragmentListView.SetData(shards.ConvertAll<object>(x =>
                {
                    return x;
                }));
		}
    }
}
