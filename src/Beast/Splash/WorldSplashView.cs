/*
 * The world VS screen: the world and the stage the battle is fought on.
 */
using Beast.MVC;
using UnityEngine.UI;

namespace Beast.Splash
{
	public class WorldSplashView : View
	{
		public Text worldName;
		public Text stageName;

		public void SetStage(string world, string stage)
		{
			worldName.text = world;
			stageName.text = stage;
		}
	}
}
