/*
 * After a login, loads the scene for the pending tutorial step, runs the global sync and saves the
 * tutorial record.
 */
using Beast.Common;
using Beast.MVC;
using Beast.Tutorial;
using UnityEngine;
using Beast.Login;
using UnityEngine.SceneManagement;
namespace Beast.Login {
    public class LoginSuccessCmd : Command {
        [Inject]
        public UserModel userModel { get; set; }
        [Inject]
        public TutorialModel tutorialModel { get; set; }
        [Inject]
        public PlayerPrefsHelper playerPrefsHelper { get; set; }
        [Inject]
        public GlobalModel globalModel { get; set; }

		public override void Execute() {

			//教程阶段需要重新设置场景加载
			if (tutorialModel.HasTBattle()) {
				dispatcher.Dispatch(GlobalEvent.LoadScene,"Battle");
			}
			else if (tutorialModel.HasTWorld()) {
				dispatcher.Dispatch(GlobalEvent.LoadScene,"Home");
			}  
			else if (tutorialModel.HasTIncubator()) {
				dispatcher.Dispatch(GlobalEvent.LoadScene,"Home");
			}  		

			//主流程
			else {
                dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
			}
            globalModel.SynExecute();
            // Saving this record stops LoginSenceLaunchCmd from starting the login automatically
            // on later launches.
            playerPrefsHelper.SetTutorialRecord().Save();
        }
    }
}
