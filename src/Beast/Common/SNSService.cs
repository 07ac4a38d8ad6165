/*
 * Wraps the Facebook SDK for login, friend lists, invites, app requests, screenshot sharing and
 * purchase logging. It keeps the signed-in user and friends for the rest of the game. GetFriends
 * drives the main flow: it initialises the SDK if needed, logs in with read permissions, queries
 * the profile and friends, then reports the outcome to the stored callback. Calls that need the
 * SDK, such as app activation and purchase logging, initialise it first when it is not ready.
 * Logout clears the cached user and friends and resets the injected UserModel.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Beast.Unity;

namespace Beast.Common
{
    public class SNSService
    {
        public SNSService()
        {
            user = new Data.Vo3rdUser();
            friends = new List<Data.Vo3rdUser>();
        }

        /// <summary>
        /// Both properties are filled by StrangeIoC injection, so they stay null unless the object
        /// is created through the injection binder.
        /// </summary>
        [Inject]
        public UserModel userModel
        {
            get; set; 
        }

        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher
        {
            get; set;
        }

        public bool isLogin
        {
            get; private set;
        }

        public string platfrom
        {
            get;
            private set;
        }

        public Data.Vo3rdUser user
        {
            get; private set;
        }

        public List<Data.Vo3rdUser> friends
        {
            get; private set;
        }

        /// <summary>
        /// The callback is stored in _callBack and read when the login fails or when the friend query
        /// finishes, at the end of the init, login and query chain.
        /// </summary>
        public void GetFriends(Action<bool> callback = null)
        {
            Init();
            _callBack = callback;
        }

        private void InitComplete()
        {
            UnityEngine.Debug.Log("FB init success!");
            Login();
        }

        public void FBActivateApp()
        {
            // ActivateApp needs an initialised SDK, so when it is not ready the call is deferred
            // to the Init completion callback.
            if (global::Facebook.Unity.FB.IsInitialized)
            {
                global::Facebook.Unity.FB.ActivateApp();
            }
            else
            {
                global::Facebook.Unity.FB.Init(delegate
                {
                    global::Facebook.Unity.FB.ActivateApp();
                });
            }            
        }

        private void Init()
        {
            // Both paths end in Login, either directly or through InitComplete once initialisation
            // finishes.
            if (!global::Facebook.Unity.FB.IsInitialized)
            {
                global::Facebook.Unity.FB.Init(InitComplete);
            }
            else
            {
                Login();
            }
        }

        public void TrackPurchase(float amount, string pkg, string currency = "USD")
        {
            // The package name travels as the pkg parameter of the purchase event; amount and
            // currency pass through unchanged, with USD as the default.
            var param = new Dictionary<string, object>();
            param.Add("pkg", pkg);
            if (global::Facebook.Unity.FB.IsInitialized)
            {
                global::Facebook.Unity.FB.LogPurchase(amount, currency, param);
            }
            else
            {
                global::Facebook.Unity.FB.Init(delegate
                {
                    global::Facebook.Unity.FB.LogPurchase(amount, currency, param);
                });
            }
            
        }

        private void Login()
        {
            // Asks for profile, email and friend-list read permissions; the friends part of the
            // query in GetFriends depends on user_friends being granted.
            global::Facebook.Unity.FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, delegate(global::Facebook.Unity.ILoginResult ret)
            {
                if (ret.Cancelled || ret.Error != null)
                {
                    Debug.Log("Login Failed... " + ret.Error);
                    isLogin = false;
                    if (_callBack != null)
                    {
                        _callBack(false);
                    }
                }
                else
                {
                    Debug.Log("FB login success!");
                    // The id from the access token is cached here and later overwritten by the id
                    // returned by the profile query.
                    user.id = ret.AccessToken.UserId;
                    user.token = ret.AccessToken.TokenString;
                    isLogin = true;
                    platfrom = "facebook";
                    // With no arguments this call binds to the private parameterless GetFriends,
                    // not the public overload, so _callBack keeps the callback stored earlier.
                    GetFriends();
                }
            });
        }

        public bool IsPublishActionPermission()
        {
            return global::Facebook.Unity.AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
        }

        public void LoginWithPublishPermissions(Action callback = null)
        {
            // The callback runs for every result, whether or not publish permission was granted.
            global::Facebook.Unity.FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, delegate(global::Facebook.Unity.ILoginResult res)
            {
                callback.TryCall();
            });
        }

        public void ShootScreenShare(Uri link = null, string linkName = "", string linkDescription = "")
        {
            // The loading overlay is shown before the capture and hidden only inside the graph
            // callback.
            dispatcher.Dispatch(GlobalEvent.ShowLoading);
            MonoSingleton<Screenshot>.Instance.Excute(delegate(byte[] screenshot)
            {
                WWWForm form = new WWWForm();
                form.AddBinaryData("image", screenshot, "Screenshot.png");
                // The photo is uploaded unpublished and only its link field is requested, so the
                // upload serves just to get an image link for the feed share.
                form.AddField("published", "false");
                form.AddField("fields", "link");
                try
                {
                    global::Facebook.Unity.FB.API("me/photos", global::Facebook.Unity.HttpMethod.POST, delegate(global::Facebook.Unity.IGraphResult res)
                    {
                        dispatcher.Dispatch(GlobalEvent.HideLoading);
                        if (res != null && !res.Cancelled)
                        {
                            string photoLink = (string)res.ResultDictionary["link"];
                            try
                            {
                                // The uploaded photo's link becomes the picture of the feed post,
                                // next to the caller's link, name and description.
                                global::Facebook.Unity.FB.FeedShare(string.Empty, link, linkName, string.Empty, linkDescription, new Uri(photoLink), string.Empty, null);
                            }
                            catch
                            {
                                Debug.Log("Facebook share failed!");
                            }
                        }
                    },
                        form);
                }
                catch
                {
                    Debug.Log("Unload image failed");
                }
            });
        }

        private void GetFriends()
        {
            // Without an initialised, logged-in SDK the query is skipped and the callback gets
            // false.
            if (global::Facebook.Unity.FB.IsInitialized && global::Facebook.Unity.FB.IsLoggedIn)
            {
                Debug.Log("fb is loggedin,Get friends...");
                // One graph call returns the user's locale, name, id and picture together with
                // each friend's id, name and picture.
                global::Facebook.Unity.FB.API("me?fields=locale,name,id,picture,friends.fields(id,name,picture)", global::Facebook.Unity.HttpMethod.GET, delegate(global::Facebook.Unity.IGraphResult x)
                {
                    if (x.Cancelled || x.Error != null)
                    {
                        Debug.Log("Get friends info failed!" + x.Error);
                        if (_callBack != null)
                        {
                            _callBack(false);
                        }
                    }
                    else
                    {
                        Debug.Log("Get friends info success!");
                        LitJson.JsonData data = LitJson.JsonMapper.ToObject(x.RawResult);
                        user.locale = (string)data["locale"];
                        user.id = (string)data["id"];
                        user.name = (string)data["name"];
                        // Picture URLs sit under picture, then data, then url, for the user and
                        // for each friend.
                        user.picture = (string)data["picture"]["data"]["url"];
                        // Friends are appended to the existing list, which only Logout replaces.
                        var friendsData = data.ContainsKey("friends") ? data["friends"]["data"] : null;
                        if (friendsData != null && friendsData.IsArray)
                        {
                            for (int i = 0; i < friendsData.Count; i++)
                            {
                                Data.Vo3rdUser fr = new Data.Vo3rdUser();
                                var friend = friendsData[i];
                                fr.platform = "facebook";
                                fr.id = (string)friend["id"];
                                fr.name = (string)friend["name"];
                                fr.picture = (string)friend["picture"]["data"]["url"];
                                friends.Add(fr);
                            }
                        }
                        Debug.Log("FB login success!" + friends.Count);
                        if (_callBack != null)
                        {
                            _callBack(true);
                        }
                    }
                });
            }
            else
            {
                Debug.Log("fb is not loggedin,Sns login failed");
                if (_callBack != null)
                {
                    _callBack(false);
                }
            }
        }


        private bool _logining;

        private Action<bool> _callBack;

        public void Logout()
        {
            isLogin = false;
            user = new Data.Vo3rdUser();
            friends = new List<Data.Vo3rdUser>();
            userModel.Reset();
            // Only the facebook platform has a logout step; any other value, null included, leaves
            // the SDK session as it is.
            switch (platfrom)
            {
                case "facebook":
                    LogoutFacebook();
                    break;
            }
        }

        private void LogoutFacebook()
        {
            global::Facebook.Unity.FB.LogOut();
        }

        public void Invite()
        {
            // Opens the SDK's mobile app invite dialog for a fixed app link.
            global::Facebook.Unity.FB.Mobile.AppInvite(new System.Uri("https://fb.me/YOUR_APP_LINK_ID"));
        }

        public void SendAppRequest(Action<bool, string> callback = null)
        {
            // The app_users filter limits the recipient picker to friends who already use the app.
            var to = new List<object>(){ "app_users" };
            global::Facebook.Unity.FB.AppRequest(
                "Please help me to unlock the world!",
                null,
                to,
                null,
                0,
                string.Empty,
                string.Empty,
                delegate(global::Facebook.Unity.IAppRequestResult x)
                {
                    if (x.Cancelled || x.Error != null)
                    {
                        if (callback != null)
                        {
                            callback(false, null);
                        }
                    }
                    else
                    {
                        LitJson.JsonData data = LitJson.JsonMapper.ToObject(x.RawResult);
                        if (callback != null)
                        {
                            // On success the callback gets true and the to field of the raw result
                            // as text; a cancel or an error gives false and null.
                            callback(true, (string)data["to"]);
                        }
                    }
                });
        }
    }
}
