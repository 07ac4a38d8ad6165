/*
 * Ends the battle: marks it over, records the result in winOrLose, halts the timer and both
 * players, then dispatches GameOver.
 */
using Beast.MVC;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Beast.Battle
{
	public class GameOverCmd:Command{
		[Inject] public GameTimer time{ get; set; }

		[Inject] public Beast.Common.BattleModel battleModel{ get; set; }

		[Inject] public RobotPlayer robotPlayer{ get; set; }

		[Inject] public SelfPlayer selfPlayer{ get; set; }

		[Inject] public TargetModel targetModel{ get; set; }

		public override void Execute ()
		{
			battleModel.isGameOver = true;
			battleModel.isFighting = false;

			if (battleModel.playType == Beast.Common.BattlePlayType.Target)
			{
				battleModel.winOrLose = targetModel.isDone ? 1 : 0;
			}
			else
			{
				// Outside Target play a win needs the robot side wiped out while self still has
				// heroes. A timeout with both sides alive gives 0, and so does both sides wiped
				// out.
				battleModel.winOrLose = !selfPlayer.isAllDie && robotPlayer.isAllDie ? 1 : 0;
			}

			time.Pause ();
			time.Stop ();

			robotPlayer.Stop ();
			selfPlayer.Stop ();

			dispatcher.Dispatch (GameEvent.GameOver);
		}
	}
}
