/*
 * Starts the guest login on scene launch only when no tutorial record is saved.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using UnityEngine;
namespace Beast.Login {
    public class LoginSenceLaunchCmd : Command {
        [Inject]
        public PlayerPrefsHelper playerPrefsHelper { get; set; }

        public override void Execute() {
			//非教程流程
			if (!playerPrefsHelper.hasTutorialRecord) {
                dispatcher.Dispatch(LoginEvent.Login);
			}
		}
	}
}
