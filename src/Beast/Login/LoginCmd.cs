/*
 * Starts a guest token login after clearing the user data and reopening the HTTP connection.
 */
using Beast.Common;
using Beast.MVC;
using Beast.Unity.UI;
using UnityEngine;
using Beast.Login;

namespace Beast.Login {
    public class LoginCmd : Command{
		[Inject]
		public UserModel userModel { get; set; }

		[Inject]
		public AccountModel accountModel { get; set; }

		public override void Execute () {
			userModel.Reset();
			accountModel.http.Disconnect();
			accountModel.http.isOpen = true;
			accountModel.LoginDefault();
		}
	}
}
