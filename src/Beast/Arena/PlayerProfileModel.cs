/*
 * Loads another player's profile by uid and splits the returned user object into separate profile,
 * arena, arena hero team and career fields. Callers should wait for ViewProfileSuccess before
 * reading them. On failure, a failure event and a notification are dispatched, and the fields keep
 * whatever an earlier load left in them.
 */
using Beast.Data;
using Beast.MVC;
using LitJson;
using System.Collections.Generic;
using strange.extensions.injector.api;
using UnityEngine;
using Beast.Common;

namespace Beast.Arena
{
    public class PlayerProfileModel : HttpModel
    {
        public VoUserCareer career { get; private set; }

        public VoUserArena arena { get; private set; }

        public VoUserProfile profile { get; private set; }

        public List<VoUserHeroSlot> arenaHeroTeam { get; private set; }

        public List<VoUserHeroSlot> worldHeroTeam { get; private set; }

        public PlayerProfileModel()
        {
        }

        public void LoadProfile(int uid)
        {
            WWWForm form = new WWWForm();
            form.Add("uid", uid);
            http.Post("01007", form, false).Success(OnViewProfile);
        }

        private void OnViewProfile(JsonData res)
        {
            if( Success(res) ) {
                // All four values come from the "user" object under the display section, and each
                // ToObject call maps JSON keys onto the value object's members.
                JsonData user = ResDisplay(res)["user"];
                profile = user["profile"].ToObject<VoUserProfile>();
                arena = user["arena"].ToObject<VoUserArena>();
                arenaHeroTeam = user["arenaHeroTeam"].ToObject<List<VoUserHeroSlot>>();
                career = user["career"].ToObject<VoUserCareer>();
                dispatcher.Dispatch(ArenaEvent.ViewProfileSuccess);
            } else {
                dispatcher.Dispatch(ArenaEvent.ViewProfileFailed);
                dispatcher.Dispatch(GlobalEvent.Notification, "View profile failed.");
                Debug.Log("View Profile Failed.");
            }
        }
    }
}
