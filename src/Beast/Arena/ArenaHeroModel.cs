/*
 * Posts changes to the arena hero team and reports the outcome through the dispatcher. Both Change
 * overloads hit the same endpoint with team type 1, and ArenaChangeHeroCmd uses the one without
 * hero_id when the id is zero or below. On failure, the raw response goes with the failed event
 * and a notification is shown.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.dispatcher.api;
using LitJson;
using Beast.Data;
using Beast.Common;
using Beast.MVC;

namespace Beast.Arena{
	public class ArenaHeroModel :HttpModel{
		
		public int selectedSlot;
		const int TEAM_TYPE = 1;
		
		public void Change(int pos, int id)
		{
			WWWForm form = new WWWForm();
			form.Add ("hero_id", id);
			form.Add ("pos", pos);
			form.Add ("team_type", TEAM_TYPE);
			
			http.Post ("03003", form, false)
				.Success (OnChangeHero);
		}
		
		public void Change(int pos){
			WWWForm form = new WWWForm();
			form.Add ("pos", pos);
			form.Add ("team_type", TEAM_TYPE);
			
			http.Post ("03003", form, false)
				.Success (OnChangeHero);
		}
		
		void OnChangeHero (JsonData res)
		{
			if (Success (res)) {
				dispatcher.Dispatch (ArenaEvent.ChangeHeroSuccess, ResDisplay (res));
			} else {
				dispatcher.Dispatch (ArenaEvent.ChangeHeroFailed, res);
				dispatcher.Dispatch (GlobalEvent.Notification, "Change hero failed.");
				Debug.Log ("Arena Change Hero Failed.");
			}

		}
	}
}
