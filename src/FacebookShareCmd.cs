/*
 * Shares a screenshot through the social service once the player is logged in with publish
 * permission. With no login it resets the user and connection, starts a social login and loads the
 * Login scene instead of sharing. With no publish permission it requests it and shares only in the
 * success callback.
 */
using Beast.MVC;
using Beast.Common;
using Beast.Login;
using UnityEngine;
public class FacebookShareCmd : Command {


    [Inject]
    public SNSService sns { get; set; }

    [Inject]
    public UserModel user { get; set; }

    [Inject]
    public AccountModel account { get; set; }

    public override void Execute() {
        if(!sns.isLogin) {
            user.Reset();
            account.http.Disconnect();
            account.http.isOpen = true;
            account.SnsLogin();
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Login");
        } else if(!sns.IsPublishActionPermission()) {
            Debug.Log ("Publish action permission =  false");
            sns.LoginWithPublishPermissions(() => {
                Debug.Log("Publish action permission login success.");
                sns.ShootScreenShare();
            });

        }else{
            sns.ShootScreenShare();
        }
    }
}
