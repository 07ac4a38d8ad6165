/*
 * What the Splash scene shows and where it goes next. SceneLoadCmd stores the target scene and its
 * load mode in GlobalModel before it loads Splash; a battle target gets the arena or world VS
 * screen for a moment, any other target, or the tutorial battle, none.
 */
using Beast.Common;
using Beast.MVC;
using Beast.Tutorial;
using UnityEngine.SceneManagement;

namespace Beast.Splash
{
	public class SplashModel : Model
	{
		public const float VS_SECONDS = 1.5f;

		[Inject]
		public GlobalModel global { get; set; }

		[Inject]
		public BattleModel battle { get; set; }

		[Inject]
		public TutorialModel tutorial { get; set; }

		/// <summary>The VS screen's prefab path, or null when the target is not a battle or is the tutorial battle.</summary>
		public string SplashView
		{
			get
			{
				if (global.TargetScene != Res.SCENE_BATTLE || tutorial.HasTBattle()) return null;
				if (battle.battleType == BattleType.Arena) return UIRes.ArenaSplashView;
				if (battle.battleType == BattleType.World) return UIRes.WorldSplashView;
				return null;
			}
		}

		public float Seconds { get { return SplashView == null ? 0f : VS_SECONDS; } }

		/// <summary>Loads the target; the splash goes with the old scenes, or is unloaded when the target is added.</summary>
		public void LoadTarget()
		{
			SceneManager.LoadScene(global.TargetScene, global.LoadMode);
			if (global.LoadMode == LoadSceneMode.Additive)
				SceneManager.UnloadSceneAsync(Res.SCENE_SPLASH);
		}
	}
}
