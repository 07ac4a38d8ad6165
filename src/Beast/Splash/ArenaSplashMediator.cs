using Beast.Common;
using Beast.MVC;

namespace Beast.Splash
{
	public class ArenaSplashMediator : Mediator
	{
		[Inject]
		public ArenaSplashView view { get; set; }

		[Inject]
		public BattleModel battleModel { get; set; }

		public override void OnRegister()
		{
			view.SetPlayers(battleModel.self.profile, battleModel.opponent.profile);
		}
	}
}
