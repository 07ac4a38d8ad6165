/*
 * Pauses the battle by flagging the model and pausing the timer, both players and every DOTween
 * tween, including the startup delay tween.
 */
using Beast.MVC;
using Beast.Common;
using DG.Tweening;

namespace Beast.Battle
{
	public class GamePauseCmd:Command{
		[Inject] public GameTimer time{ get; set; }

		[Inject] public RobotPlayer robotPlayer{ get; set; }

		[Inject] public SelfPlayer selfPlayer{ get; set; }

		[Inject] public BattleModel battleModel{ get; set; }

		public override void Execute ()
		{
			battleModel.isPaused = true;

			time.Pause ();
			selfPlayer.Pause ();
			robotPlayer.Pause ();
			DOTween.PauseAll ();
		}
	}
}
