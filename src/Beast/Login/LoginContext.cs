/*
 * Sets up the login scene. It maps login events to commands and views to their mediators. On
 * launch it dispatches LoginSenceLaunch, which decides whether to log in right away.
 */
using Beast.MVC;
using Beast.Unity.UI;
using UnityEngine;
namespace Beast.Login {
	public class LoginContext : Context {
		public LoginContext(MonoBehaviour view):base(view){
        }

		protected override void mapBindings() {
			base.mapBindings();
			// LoginSuccess is also dispatched by AccountModel once the server accepts a login.
			commandBinder.Bind(LoginEvent.LoginSenceLaunch).To<LoginSenceLaunchCmd>();
			commandBinder.Bind(LoginEvent.LoginSuccess).To<LoginSuccessCmd>();
			commandBinder.Bind(LoginEvent.Login).To<LoginCmd>();
			commandBinder.Bind(LoginEvent.SnsLogin).To<FacebookLoginCmd>();

			mediationBinder.Bind<RebindView>().To<RebindViewMediator>();
            mediationBinder.Bind<LoginView>().To<LoginMediator>();
			mediationBinder.Bind<Common.SettingView>().To<Common.SettingMediator>();
			mediationBinder.Bind<AnnouncementView>().To<AnnounceViewMediator>();

		}

        public override void Launch()
        {
            base.Launch();
            dispatcher.Dispatch(LoginEvent.LoginSenceLaunch);
        }
    }
}
