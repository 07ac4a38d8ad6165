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
                DataFriendHeroItemRender da = new DataFriendHeroItemRender();
                da.level = friend.profile.level;
                da.point = friend.friendPoints;
                da.endAt = friend.cdEndAt;
                for (int i = 0; i < friend.arenaHeroTeam.Count; i++)
                {
                    if (friend.arenaHeroTeam[i].hero != null)
                    {
                        da.hero = friend.arenaHeroTeam[i].hero;
                        break;
                    }
                }
                Vo3rdUser user = sns.friends.Find(x => x.id == friend.facebookId);
                if (user == null) return;
                da.facebookId = friend.facebookId;
                da.name = user.name;
                da.photo = user.picture;
                if (da.hero != null) list.Add(da);

            });
            view.list.SetData(list);
        }
    }
}
