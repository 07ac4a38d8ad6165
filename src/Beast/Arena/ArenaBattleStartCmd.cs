/*
 * Starts an arena battle: ArenaModel posts 07001 and, on success, fills BattleModel with both
 * teams and raises ArenaEvent.BattleStartSuccess.
 */
using Beast.MVC;

namespace Beast.Arena{
	public class ArenaBattleStartCmd : Command{
		[Inject]
		public ArenaModel model{ get; set; }
		public override void Execute ()
		{
			model.ArenaBattleStart();
		}
	}

	/// <summary>ArenaModel has already filled BattleModel; the battle scene loads next.</summary>
	public class ArenaBattleStartSuccessCmd : Command{
		public override void Execute ()
		{
			dispatcher.Dispatch(Beast.Common.GlobalEvent.LoadScene, Res.SCENE_BATTLE);
		}
	}
}
