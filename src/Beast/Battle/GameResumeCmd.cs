/*
 * Undoes GamePauseCmd: resumes the timer, clears the pause flag, then resumes both players and all
 * DOTween tweens.
 */
using Beast.MVC;
using Beast.Common;
using DG.Tweening;

namespace Beast.Battle
{
	public class GameResumeCmd:Command{
		[Inject] public GameTimer time{ get; set; }

		[Inject] public RobotPlayer robotPlayer{ get; set; }

		[Inject] public SelfPlayer selfPlayer{ get; set; }

		[Inject] public BattleModel battleModel{ get; set; }

		public override void Execute ()
		{
			time.Resume ();

			battleModel.isPaused = false;

			selfPlayer.Resume ();
			robotPlayer.Resume ();
			DOTween.PlayAll ();
		}
	}
}
