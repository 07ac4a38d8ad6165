/*
 * Binds the profile popup to user, account and social-login state. Registration subscribes the
 * view's actions and the ShowUserProfile and UserUpdateProfile events, and each of those events
 * rebuilds the whole view through InitView. OnRemove undoes the same subscriptions and drops the
 * view reference. Avatar, flag and name changes open popups by resource path, and description
 * edits go straight to UserModel. Social login and logout tear down the session and load the Login
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beast.Data;
using Beast.Login;
using Beast.MVC;
using Beast.Unity.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Beast.Common
{
    class UserProfileMediator : Mediator
    {
        [Inject]
        public UserProfileView view { get; set; }

        [Inject]
        public AccountModel account { get; set; }
        [Inject]
        public UserModel user { get; set; }
        [Inject]
        public SNSService sns { get; set; }
        [Inject]
        public CfgService cfg { get; set; }
        public override void OnRegister()
        {
            base.OnRegister();
            view.OnChangeAvatar += OnChangeAvatar;
            view.OnChangeFlag += OnChangeFlag;
            view.OnChangeName += OnChangeName;
            view.OnChangeDescription += OnChangeDescription;
            view.OnLogin += OnFacebookLogin;
            view.OnLogout += OnFacebookLogout;

            dispatcher.AddListener(GlobalEvent.ShowUserProfile, ShowProfile);
            dispatcher.AddListener(GlobalEvent.UserUpdateProfile, UpdateProfile);
            // Fills the view once now so it shows data before any event arrives.
            InitView();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.OnChangeAvatar -= OnChangeAvatar;
            view.OnChangeFlag -= OnChangeFlag;
            view.OnChangeName -= OnChangeName;
            view.OnChangeDescription -= OnChangeDescription;
            view.OnLogin -= OnFacebookLogin;
            view.OnLogout -= OnFacebookLogout;
            dispatcher.RemoveListener(GlobalEvent.ShowUserProfile, ShowProfile);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateProfile, UpdateProfile);
            view = null;
        }

        private void ShowProfile()
        {
            InitView();
        }

        private void UpdateProfile()
        {
            InitView();
        }

        private void InitView()
        {
            view.SetId(user.profile.uid);
            // Resolves the avatar id from the profile to an icon number through the avatar config
            // table.
            var avatarInfo = CfgService._sheets.TbAvatar.Find(x => x.id == user.profile.avatar);

            view.SetAvatar(avatarInfo.iconNumber);
            view.SetFlag(user.profile.flag);
            view.SetName(user.profile.name);
            view.SetLevel(user.profile.level);
            view.SetDescription(user.profile.description);
            view.SetHeros(user.heroTeam);
            view.SetId(user.profile.uid);
            view.SetFacebook(sns.user.name);
            view.SetArena(user.arena);
            view.SetCareer(user.career);
        }

        private void OnChangeAvatar()
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/ItemsView");
        }

        private void OnChangeFlag()
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/FlagsView");
        }

        private void OnChangeName()
        {
            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/ChangeNameView");
        }
        private void OnChangeDescription(string description)
        {
            user.ChangeDescription(description);
        }

        private void OnFacebookLogin()
        {
            // Clears local user data, drops the current connection and marks it open again. It
            // then starts the social login and loads the Login scene.
            user.Reset();
            account.http.Disconnect();
            account.http.isOpen = true;
            account.SnsLogin();
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Login");
        }

        private void OnFacebookLogout()
        {
            view.Hide();
            // The popup is hidden first; the account is logged out and the scene change is
            // deferred to the Logout coroutine.
            account.Logout();
            StartCoroutine(Logout());
        }

        IEnumerator Logout()
        {
            // Checks isLogin once: if the user is still logged in it waits a single frame, and the
            // Login scene loads next either way.
            if (sns.isLogin) { yield return 0; }
            Debug.Log("Logout success!");

            dispatcher.Dispatch(GlobalEvent.LoadScene, "Login");
        }

    }
}
