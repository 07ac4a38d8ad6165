/*
 * Starts the fight: runs the timer, installs each player with its group, its apm and only the
 * heroes of non-empty slots, starts both players and dispatches GameStart.
 */
using Beast.MVC;
using Beast.Common;

namespace Beast.Battle
{
	public class GameStartCmd:Command{
		[Inject] public BattleModel battleModel{ get; set; }

		[Inject] public SelfPlayer selfPlayer{ get; set; }

		[Inject] public RobotPlayer robotPlayer{ get; set; }

		[Inject] public GameTimer time{ get; set; }
		
		public override void Execute ()
		{
			// GameTimer.Start throws if the timer is already running.
			time.Start ();
			battleModel.isFighting = true;

			selfPlayer.Install (GroupUtils.SELF,battleModel.self.arena.apm,
				battleModel.self.heroes.ConvertAll (x=>x.hero)
						.FindAll (x=>x != null));

			robotPlayer.Install (GroupUtils.OPPONNTE_ROBOT,battleModel.opponent.arena.apm,
				battleModel.opponent.heroes
					.ConvertAll (x=>x.hero)
					.FindAll(x=>x != null));

			selfPlayer.Start ();
			robotPlayer.Start ();

			dispatcher.Dispatch (GameEvent.GameStart);
		}
	}
}
