/*
 * Starts a global ranking load on the injected model, with no conditions.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Arena{
	public class ViewGlobalRankCmd : Command {
		[Inject]
		public GlobalRankModel model{ get; set; }
		public override void Execute ()
		{
			model.LoadRank();
		}
	}
}
