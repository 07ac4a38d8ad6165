// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a sign-in service, not rebuilt. When
// asked it signs in one local test user (an id, a name, one test friend) and answers the profile query
// for that user; an app request goes to RequestRecipients (none by default: the dialog is cancelled;
// tests may set them); publishing, sharing and invites come back cancelled; purchase
// logging is only written to the log. Callbacks run on a later frame, as the SDK's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppInviteResult : IResult { }

    class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public AccessToken AccessToken { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        const string TestUserId = "100000000000001", TestUserName = "Local Test User";
        // the test user's one friend: the server stand-in gives each new player this friend
        const string TestFriendId = "100000000000002", TestFriendName = "Local Test Friend";

        public static bool IsInitialized { get; private set; }
        /// <summary>The friends an app request dialog picks.</summary>
        public static string[] RequestRecipients = new string[0];
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static void Later(Action action) { Engine.RunOnMainThread(action); }

        static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : IResult
        {
            if (callback != null) Later(() => callback((T)(IResult)result));
        }

        static Result Cancelled(string what)
        {
            Debug.Log("FB stand-in: " + what + " is not available, answered as cancelled");
            return new Result { Cancelled = true, Error = what + " is not available" };
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) Later(() => onInitComplete());
        }

        public static void ActivateApp() { Debug.Log("FB stand-in: ActivateApp"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken
            {
                UserId = TestUserId,
                TokenString = "local-test-token",
                Permissions = new List<string>(permissions ?? new string[0])
            };
            Answer(callback, new Result { AccessToken = AccessToken.CurrentAccessToken, RawResult = "{}" });
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var r = Cancelled("publishing");
            r.AccessToken = AccessToken.CurrentAccessToken;
            Answer(callback, r);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        // Answers the profile query ("me?fields=...") for the signed-in test user; nothing else.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            if (method != HttpMethod.GET || !query.StartsWith("me?")) { Answer(callback, Cancelled("graph " + method + " " + query)); return; }
            if (!IsLoggedIn) { Answer(callback, new Result { Error = "not logged in" }); return; }
            var raw = "{\"locale\":\"en_US\",\"id\":\"" + TestUserId + "\",\"name\":\"" + TestUserName +
                "\",\"picture\":{\"data\":{\"url\":\"\"}},\"friends\":{\"data\":[{\"id\":\"" + TestFriendId +
                "\",\"name\":\"" + TestFriendName + "\",\"picture\":{\"data\":{\"url\":\"\"}}}]}}";
            Answer(callback, new Result { RawResult = raw });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            API(query, method, callback, (IDictionary<string, string>)null);
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            if (!IsLoggedIn || RequestRecipients.Length == 0) { Answer(callback, Cancelled("app request")); return; }
            Answer(callback, new Result { RawResult = "{\"request\":\"1\",\"to\":\"" + string.Join(",", RequestRecipients) + "\"}" });
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Answer(callback, Cancelled("feed share"));
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            Debug.Log("FB stand-in: LogPurchase(" + logPurchase + " " + currency + ") written to the log only");
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Answer(callback, Cancelled("app invite"));
            }
        }
    }
}
