/*
 * Connects the login screen to the app's event dispatcher. Button actions from LoginView become
 * LoginEvent or GlobalEvent dispatches, and a successful social login loads the Home scene. On
 * registration it also starts a social login by itself when a stored third-party user exists and
 * the SNS service is not yet logged in.
 */
using UnityEngine;
using Beast.MVC;
using Beast.Common;
using Beast.i18n;


namespace Beast.Login
{
    class LoginMediator : Mediator
    {
        [Inject] public LoginView view { get; set; }
        [Inject] public SNSService sns { get; set; }
        [Inject] public UserModel user { get; set; }
        [Inject] public AccountModel account { get; set; }
        [Inject] public PlayerPrefsHelper playerPrefsHelper { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            view.OnPlay += OnPlay;
            view.OnSetting += OnSetting;
            view.OnFacebook += OnFacebook;

            // Registered before the automatic login below, so a success raised while that dispatch
            // runs still reaches OnSnsLoginSuccess.
            this.dispatcher.AddListener(GlobalEvent.SnsLoginSuccess, OnSnsLoginSuccess);

            // Social login is only started here for a returning player: it needs both a saved
            // third-party user and no live SNS session.
            if(playerPrefsHelper.user3rd != null && !sns.isLogin)
            {
                dispatcher.Dispatch(LoginEvent.SnsLogin, Config.Sns.PLATFORM);
            }

            view.onNotice.AddListener(() => 
            {
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/AnnounceView");
            });

            sns.FBActivateApp();
        }
               

        public override void OnRemove()
        {
            base.OnRemove();

            view.OnPlay -= OnPlay;
            view.OnSetting -= OnSetting;
            view.OnFacebook -= OnFacebook;
            view.onNotice.RemoveAllListeners();
        }

        void OnSnsLoginSuccess()
        {
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Home");
        }

        void OnPlay()
        {
            dispatcher.Dispatch(LoginEvent.Login);
        }

        void OnFacebook()
        {
            dispatcher.Dispatch(LoginEvent.SnsLogin, Config.Sns.PLATFORM);
        }

        void OnSetting()
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/SettingView");
        }
    }
}
