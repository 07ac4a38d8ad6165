/*
 * Starts a Facebook login from a fresh state: the user data is cleared and the HTTP connection
 * reopened first.
 */
using Beast.MVC;
using Beast.Unity.UI;

namespace Beast.Login {
	class FacebookLoginCmd : Command{
		[Inject]
		public AccountModel account { get; set; }
		
		[Inject]
		public Common.UserModel user { get; set; }
		
		[Inject]
		public Common.PlayerPrefsHelper playerPrefsHelper { get; set; }

		public override void Execute () {
			user.Reset();
			account.http.Disconnect();
			account.http.isOpen = true;
			account.SnsLogin();
		}
	}
}
