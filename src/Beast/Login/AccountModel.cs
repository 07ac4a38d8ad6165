/*
 * Handles guest and Facebook sign-in against the game server and stores the resulting token or
 * third-party user in player prefs. Login requests post a form and handle the reply in a callback.
 * A successful guest login stores the token. A successful Facebook login stores the SNS user,
 * drops the token and sends the friend list. A rebind reply opens a view to choose between
 * accounts. LoginSuccess is dispatched on success, which starts the login-success command.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.Tutorial;
using Beast.Unity.UI;
using LitJson;
using UnityEngine;
namespace Beast.Login {
    public class DataUser {
		public string token;
        public VoUserProfile profile;
    }
    public class AccountModel : HttpModel {

		const int CODE_REBIND = 100;

        public DataUser currentUser;
        public DataUser bindedUser;
        /// <summary>
        /// True only when neither a guest token nor a third-party user is saved on this device.
        /// </summary>
        public bool isNew {          
            get{
                return playerPrefsHelper.token == null && playerPrefsHelper.user3rd == null;
            }
        } 

        [Inject]
		public PlayerPrefsHelper playerPrefsHelper {get;set;}

		[Inject]
		public GlobalModel globalModel { get; set; }

        private void OnLocalLogin (JsonData res) {
            if (Success (res)) {
                UpdateLocalUserData (ResUser (res));
                dispatcher.Dispatch (LoginEvent.LoginSuccess);
            } else {
                dispatcher.Dispatch (GlobalEvent.Notification, "Guest account login failed.");
                dispatcher.Dispatch (LoginEvent.LoginFailed);
            }
        }


        [Inject]
        public SNSService sns{get;set;}
		private void OnFaceBookLogin (JsonData res) {
			if (Success (res)) {
				UpdateLocalUser3rdData (sns.user);
				// 删除本地Token
				DeleteLocalUserData ();
				//添加好友请求
				var form = new WWWForm ()
				           .Add ("facebook_id", sns.user.id)
				           .Add ("facebook_friend_list", string.Join (",", sns.friends.Map (x => { return x.id; }).ToArray ()));
				http.Post ("13001", form);
				dispatcher.Dispatch (LoginEvent.LoginSuccess);
			}
            else if((int)res["code"] == CODE_REBIND){
                Debug.Log("Account rebind required");
                var uList = new List<DataUser>();
                foreach(JsonData user in res["display"]["users"]){
                    uList.Add(user.ToObject<DataUser>());
                }
                currentUser = uList[0];
                bindedUser = uList[1];
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RebindView");
                //弹出界面绑定账号         
            }
            else {
				dispatcher.Dispatch(LoginEvent.LoginFailed);
				dispatcher.Dispatch (GlobalEvent.Notification, "Facebook account login failed.");
			}
		}

        /// <summary>
        /// Same effect as a Facebook login success, and it also runs the global sync before
        /// LoginSuccess.
        /// </summary>
        private void OnFaceBookRebind(JsonData res)
        {
			if (Success (res)) {
                UpdateLocalUser3rdData(sns.user);
                // 删除本地Token
                DeleteLocalUserData();
				//添加好友请求
				var form = new WWWForm ()
				           .Add ("facebook_id", sns.user.id)
				           .Add ("facebook_friend_list", string.Join (",", sns.friends.Map (x => { return x.id; }).ToArray ()));
				http.Post ("13001", form);
                globalModel.SynExecute ();
                dispatcher.Dispatch (LoginEvent.LoginSuccess);
			}
            else {
				dispatcher.Dispatch (GlobalEvent.Notification, "Rebind failed.");
			}
        }

        // 保存用户信息到本地
        public void UpdateLocalUser3rdData(Vo3rdUser user3rd) {
			playerPrefsHelper
				.SetUser3rd(user3rd)
				.Save();
		}

        // 保存用户数据到本地
        public void UpdateLocalUserData(object data) {
			// data must be the user JSON object holding a "token" string.
			var token = (string)((JsonData) data) ["token"]; 
			playerPrefsHelper
                    .SetToken(token)
                    .Save();
        }

		// 删除本地存储数据
		public void DeleteLocalUserData() {
			playerPrefsHelper
				.DeleteToken()
                .Save();
		}

		// 删除本地第三方账户数据
		public void DeleteLocalUser3rdData() {
			playerPrefsHelper
				.DeleteUser3rd()
				.Save();
		}
        
        //匿名登陆
        public ICallbackOnceRegister LoginWithToken(){
			// The device id is always sent. The saved token is added only if one exists, so a
			// first-time device logs in with the id alone.
			var form = new WWWForm ()
						.Add ("udid", SystemInfo.deviceUniqueIdentifier);
			if(playerPrefsHelper.token != null)
			{
			form.Add("token", playerPrefsHelper.token);
			}
			return http.Post ("01001", form)
				.Success (OnLocalLogin);
        }

        // 登出
        public void Logout () {
			Debug.LogWarning ("TODO");
			if (sns.isLogin) {
				playerPrefsHelper
					.DeleteUser3rd()
					.Save();
				playerPrefsHelper.SetUser3rd(null);
				sns.Logout ();
			}
        }

        public ICallbackOnceRegister LoginDefault(){
            return LoginWithToken();
        }
        
        public void SnsLogin(){
            // Friends are fetched first because the login reply handlers send the friend list to
            // the server. A failed fetch stops the login with SnsAuthorizationFailed.
            sns.GetFriends(success => {
                if(success){
                    LoginWithSns(playerPrefsHelper.token);
                } else{
                    Debug.LogError ("sns error");
				    dispatcher.Dispatch (LoginEvent.SnsAuthorizationFailed);
                }
            });
        }
        
        //sns登陆
        public void LoginWithSns(string userToken){
			var form = new WWWForm ()
			           .Add ("facebook_id", sns.user.id)
                       .Add("name", sns.user.name)
			           .Add ("udid", SystemInfo.deviceUniqueIdentifier)
                       ;
			// The saved guest token, if any, is sent along so the server can link it to the
			// Facebook account.
			if(userToken != null)
			{
				form.Add("token", userToken);
			}

            http.Post ("01001", form)
                .Success (OnFaceBookLogin);
        }

        public void RebindAndLoginWithSns(string newToken){
			var form = new WWWForm ()
                .Add("token", newToken);

			http.Post ("01002", form)
				.Success (OnFaceBookRebind);
        }

		public void GetFacebookBindToken () {
			http.Post ("01004", new WWWForm ()
				.Add ("facebook_id", sns.user.id), false);
		}
    }

}
