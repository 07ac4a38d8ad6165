/*
 * Fetches the signed-in user's friend ranking from the server and reports the result through
 * events. LoadRank posts the social user id, but only when the social service reports a login.
 * OnViewFriendRank then fills ranks from the response and dispatches a success event, or else
 * dispatches a failure event plus a notification. Listeners should read ranks only after the
 * success event.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using LitJson;
using System.Collections.Generic;
using strange.extensions.injector.api;
using UnityEngine;

namespace Beast.Arena
{
    public class FriendRankModel : HttpModel
    {
        [Inject]
        public SNSService sns { get; set; }

        public List<VoRankData> ranks { get; private set; }

        public FriendRankModel()
        {
        }

        public bool isLogin
        {
            get
            {
                return sns.isLogin;
            }
        }

        /// <summary>
        /// When not logged in, nothing is sent and no event fires, so ranks keeps whatever value it
        /// had before.
        /// </summary>
        public void LoadRank()
        {
            if (isLogin)
            {
                WWWForm form = new WWWForm();
                form.Add("facebook_id", sns.user.id);
                http.Post("07005", form, false).Success(OnViewFriendRank);
            }
        }

        private void OnViewFriendRank(JsonData res)
        {
            if( Success(res) ) {
                // The whole list is replaced from the "ranking" array under the response's display
                // section.
                ranks = ResDisplay(res)["ranking"].ToObject<List<VoRankData>>();
                Debug.LogWarning("TODO根据facebook sdk 组装facebook信息到 VoRankData");
                dispatcher.Dispatch(ArenaEvent.ViewFriendRankSuccess);
            } else {
                dispatcher.Dispatch(ArenaEvent.ViewFriendRankFailed);
                dispatcher.Dispatch(GlobalEvent.Notification, "View friend rank failed.");
                Debug.Log("View Friend Rank Failed.");
            }
        }
    }
}
