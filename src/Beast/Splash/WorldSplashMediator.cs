using Beast.Common;
using Beast.MVC;

namespace Beast.Splash
{
	public class WorldSplashMediator : Mediator
	{
		[Inject]
		public WorldSplashView view { get; set; }

		[Inject]
		public BattleModel battleModel { get; set; }

		public override void OnRegister()
		{
			var world = CfgService._sheets.TbWorld.Find(x => x.id == battleModel.worldId);
			var stage = CfgService._sheets.TbStage.Find(x => x.id == battleModel.stageId);
			view.SetStage(world != null ? world.name.i18n() : "", stage != null ? stage.name.i18n() : "");
		}
	}
}
