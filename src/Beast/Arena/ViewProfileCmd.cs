/*
 * Loads a player profile for the int id carried as the event payload.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Arena{
	public class ViewProfileCmd : Command {
		[Inject]
		public PlayerProfileModel model{ get; set; }
		public override void Execute ()
		{
			model.LoadProfile((int)evt.data);
		}
	}
}
