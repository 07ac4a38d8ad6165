/*
 * Fills the friend-hero popup with one entry per friend who is also in the SNS friend list and has
 * a hero in their arena team, and handles the entry's Confirm. On Confirm it stores the friend's
 * Facebook id in GlobalModel, dispatches SelectFriendHero with that hero and hides the popup.
 * OnRegister subscribes to the list dispatcher before filling the list, and OnRemove clears all of
 * its listeners.
 */
using listview;
using Beast.Common;
using Beast.MVC;
using System.Collections.Generic;
using Beast.Data;

namespace Beast.Friends
{
    public class FriendHeroViewMediator : Mediator
    {
        [Inject]
        public FriendHeroView view { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public SNSService sns { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            view.list.dispatcher.AddListener(OnDispatch);

            Init();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.list.dispatcher.RemoveAllListeners();
        }

        void OnDispatch(string type, object data)
        {
            if (type == "Confirm")
            {
                globalModel.friendFacebookId = (data as DataFriendHeroItemRender).facebookId;
                dispatcher.Dispatch(GlobalEvent.SelectFriendHero, (data as DataFriendHeroItemRender).hero);
                view.Hide();
            }
        }

        private void Init()
        {
            List<object> list = new List<object>();
            user.friends.ForEach(friend =>
            {
                DataFriendHeroItemRender heroItem = new DataFriendHeroItemRender();
                heroItem.level = friend.profile.level;
                heroItem.point = friend.friendPoints;
                heroItem.endAt = friend.cdEndAt;
                // Takes the first team slot that has a hero and ignores the later slots.
                for (int i = 0; i < friend.arenaHeroTeam.Count; i++)
                {
                    if (friend.arenaHeroTeam[i].hero != null)
                    {
                        heroItem.hero = friend.arenaHeroTeam[i].hero;
                        break;
                    }
                }
                Vo3rdUser snsFriend = sns.friends.Find(x => x.id == friend.facebookId);
                // Returns only from this friend's lambda, which skips friends missing from the SNS
                // list; the ForEach goes on with the next friend.
                if (snsFriend == null) return;
                heroItem.facebookId = friend.facebookId;
                heroItem.name = snsFriend.name;
                heroItem.photo = snsFriend.picture;
                if (heroItem.hero != null) list.Add(heroItem);

            });
            view.list.SetData(list);
        }
    }
}
