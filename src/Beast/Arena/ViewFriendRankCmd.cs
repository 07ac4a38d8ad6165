/*
 * Loads the friend ranking only when the model reports a login, and otherwise does nothing.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Arena{
	public class ViewFriendRankCmd : Command {
		[Inject]
		public FriendRankModel model{ get; set; }
		public override void Execute ()
		{
			if(model.isLogin)
			  model.LoadRank();
		}
	}
}
