/*
 * Routes each condition event to the skill model and then to the buff model. The once-per-second
 * BATTLE_SECOND_AUTO condition from GameTimer first advances both players' game time.
 */
using Beast.MVC;

namespace Beast.Battle
{
	public class CondUpdateCmd:Command
	{
		[Inject] public BuffModel buffModel{ get; set; }

		[Inject] public SkillModel skillModel{ get; set; }

		[Inject] public SelfPlayer selfPlayer{ get; set; }

		[Inject] public RobotPlayer robotPlayer{ get; set; }

		public override void Execute ()
		{
			var data = evt.data as ConditionData;

			if (data.cond == ConditionType.BATTLE_SECOND_AUTO)
			{
				selfPlayer.OnGameTime ();
				robotPlayer.OnGameTime ();
			}

			var from = data.from;
			var cond = data.cond;
			var value = data.value;

			skillModel.CondCheck (from,cond,value);
			buffModel.Update (from,cond,value);
		}
	}
}
