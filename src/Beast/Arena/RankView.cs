/*
 * Shows the arena ranking popup with a world list and a friend list. RankViewMediator requests
 * global ranks when it registers or is asked to show, and fills the world list when
 * ArenaEvent.ViewGlobalRankSuccess arrives. Friend ranks are requested the first time the friend
 * toggle is switched on while no friend entries are held. Each row's view action opens the player
 * profile popup and requests that player's profile.
 */
using System.Collections.Generic;
using UnityEngine;
using Beast.Common;
using Beast.Arena;
using Beast.Data;
using Beast.MVC;
using Beast.Managers;
using Beast.Unity.UI;
using System;

namespace Beast.Arena
{
    public class RankView : PopupView
    {
        /// <summary>
        /// Switching this on can trigger a friend rank request.
        /// </summary>
        public UnityEngine.UI.Toggle friendTg;
        public UnityEngine.UI.Button closeBtn;
        public NSUListView.IUListView worldRankList;
        public NSUListView.IUListView friendRankList;

        protected override void Awake()
        {
            base.Awake();

            closeBtn.onClick.AddListener(() =>
            {
                this.Hide();
            });
        }

        public void SetWorldRank(List<object> list)
        {
            worldRankList.SetData(list);
        }

        public void SetFriendRank(List<object> list)
        {
            friendRankList.SetData(list);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Destroys both list components and removes the close handler added in Awake.
            UnityEngine.Object.Destroy(friendRankList);
            UnityEngine.Object.Destroy(worldRankList);
            closeBtn.onClick.RemoveAllListeners();
        }
    }

    public class RankViewMediator : Mediator
    {
        [Inject]
        public RankView ViewComponent { get; set; }

        [Inject]
        public UserModel userModel { get; set; }

        [Inject]
        public GlobalRankModel globalRankModel { get; set; }

        [Inject]
        public FriendRankModel friedRankModel { get; set; }

        [Inject]
        public BattleLogModel battleLogModel { get; set; }

        [Inject]
        public SNSService sns { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            dispatcher.AddListener(ArenaEvent.ShowRankView, ShowView);
            dispatcher.AddListener(ArenaEvent.ViewGlobalRankSuccess, InitializedGlobalRank);
            dispatcher.AddListener(ArenaEvent.ViewFriendRankSuccess, InitializedFriendRank);

            // Friend ranks load lazily: a request is sent only while the collected list is empty.
            // If no entry matched earlier, the list stays empty and each toggle-on requests again.
            ViewComponent.friendTg.onValueChanged.AddListener((x) =>
            {
                if (x && friendRankList.Count == 0)
                {
                    dispatcher.Dispatch(ArenaEvent.ViewFriendRank);
                }
            });

            ShowView();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(ArenaEvent.ShowRankView, ShowView);
            dispatcher.RemoveListener(ArenaEvent.ViewGlobalRankSuccess, InitializedGlobalRank);
            dispatcher.RemoveListener(ArenaEvent.ViewFriendRankSuccess, InitializedFriendRank);

        }

        private void ShowView()
        {
            dispatcher.Dispatch(ArenaEvent.ViewGlobalRank);
        }


        void OnView(DataRankRender data)
        {
            // Opens the profile popup and waits for its StartTrigger to fire once before
            // requesting the profile by uid, so the request follows the popup's creation.
            PopupManager.Instance.Popup("UI/PlayerProfileView").AddComponent<Triggers.StartTrigger>().AddOnce(() =>
            {
                dispatcher.Dispatch(ArenaEvent.ViewProfile, data.vo.uid);
            });
        }


        private void InitializedGlobalRank()
        {
            // A fresh list is built on every result, so the world list always mirrors the latest
            // model.
            var viewData = new List<object>();
            globalRankModel.ranks.ForEach(x =>
            {
                var data = new DataRankRender();
                data.vo = x;
                data.OnView = OnView;
                viewData.Add(data);
            });
            ViewComponent.worldRankList.SetData(viewData);
        }

        /// <summary>
        /// Friend entries accumulate across results instead of being rebuilt, and the toggle
        /// handler checks this list's count.
        /// </summary>
        List<object> friendRankList = new List<object>();
        private void InitializedFriendRank()
        {
            var viewData = new List<object>();
            friedRankModel.ranks.ForEach(x =>
            {
                var data = new DataRankRender();
                data.vo = x;

                var friend = sns.friends.Find(snsFriend => snsFriend.id == x.facebookId);

                // Keeps only entries whose Facebook id matches an SNS friend or the signed-in
                // user, sets the name to the SNS name and adds the SNS picture. All other entries
                // are dropped.
                if (friend != null || (friend == null && x.facebookId == sns.user.id))
                {
                    if (friend != null)
                    {
                        data.vo.name = friend.name;
                        data.photo = friend.picture;
                    }
                    else
                    {
                        data.vo.name = sns.user.name;
                        data.photo = sns.user.picture;
                    }

                    data.OnView = OnView;
                    friendRankList.Add(data);
                }
            });
            ViewComponent.SetFriendRank(friendRankList);
        }
    }
}
