/*
 * Leaves the battle by marking it over and loading the Sattlement scene. The tutorial battle,
 * recognised by its battleId, loads the Cartoon scene instead and reports a tutorial Firebase
 * event.
 */
using Beast.MVC;
using Beast.Common;

namespace Beast.Battle
{
	public class GameShutdownCmd:Command
	{
		[Inject] public BattleModel battleModel{ get;set;}
		[Inject] public Beast.Tutorial.TutorialModel tutorialModel{ get; set; }
		public override void Execute()
		{
			battleModel.isFighting = false;
			battleModel.isGameOver = true;

			if (battleModel.battleId == GlobalConf.BATTLE_HAS_TUTORIAL)
			{
				// Reset here so that a later shutdown does not reroute.
				battleModel.battleId = 0;
				dispatcher.Dispatch (GlobalEvent.LoadScene, "Cartoon");
				var tuto = tutorialModel.GetComicsTutorialData ()[0];

				var data = new DataFirebase();
				data.type = "tutorial";
				data.name = "tutorial_v"+ tuto.version + "_" + tuto.id;


				dispatcher.Dispatch(GlobalEvent.Firebase, data);
			}
			else
			{
				dispatcher.Dispatch(GlobalEvent.LoadScene,"Sattlement");
			}
		}
	}
}
