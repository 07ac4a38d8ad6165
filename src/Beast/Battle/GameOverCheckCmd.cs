/*
 * Dispatches GameOverCmd when time has run out or either side has lost all heroes, or when the
 * targets are done in Target play. Because && binds tighter than ||, isDone is ignored in other
 * play types.
 */
using Beast.MVC;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Beast.Battle
{
	public class GameOverCheckCmd:Command
	{
		[Inject]
		public Beast.Common.BattleModel battleModel{ get;set;}

		[Inject]
		public RobotPlayer robotPlayer{ get;set;}

		[Inject]
		public SelfPlayer selfPlayer{ get;set;}

		[Inject]
		public TargetModel targetModel{ get;set;}

		public override void Execute()
		{
			if (battleModel.timeLeft <= 0
			    || selfPlayer.isAllDie
			    || robotPlayer.isAllDie
			    || battleModel.playType == Beast.Common.BattlePlayType.Target && targetModel.isDone)
			{
				dispatcher.Dispatch (GameEvent.GameOverCmd);
			}
		}
	}
}
