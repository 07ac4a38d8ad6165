/*
 * Fetches the global ranking and exposes it through ranks. OnViewGlobalRank runs as the request's
 * success callback. A response that Success rejects dispatches a failure event and a user
 * notification instead, and ranks is left untouched.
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
    public class GlobalRankModel : HttpModel
    {
        [Inject]
        public SNSService sns { get; set; }

        public List<VoRankData> ranks { get; private set; }

        public GlobalRankModel()
        {
        }

        public void LoadRank()
        {
            // The form is null because this ranking request carries no parameters.
            http.Post("07004", null, false).Success(OnViewGlobalRank);
        }

        private void OnViewGlobalRank(JsonData res)
        {
            if (Success(res))
            {
                ranks = ResDisplay(res)["ranking"].ToObject<List<VoRankData>>();
                dispatcher.Dispatch(ArenaEvent.ViewGlobalRankSuccess);
            }
            else
            {
                dispatcher.Dispatch(ArenaEvent.ViewGlobalRankFailed);
                dispatcher.Dispatch(GlobalEvent.Notification, "View global rank failed.");
                Debug.Log("View Global Rank Failed.");
            }
        }
    }
}
