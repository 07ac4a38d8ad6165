// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a sign-in service, not rebuilt. When
// asked it signs in one local test user (an id, a name, one test friend) and answers the profile query
// for that user; an app request is sent to the friends named (by default the user's friend), an invite
// is sent, publishing is granted, a photo upload and a feed share are answered with an id of their own;
// these and purchase logging are written to the log. Callbacks run on a later frame, as the SDK's do.
using System;
using System.Collections.Generic;
using System.Linq;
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
        // the test user's one friend: a robot player of the server stand-in has this Facebook id
        const string TestFriendId = "100000000000002", TestFriendName = "Local Test Friend";

        public static bool IsInitialized { get; private set; }
        static int ids;
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static void Later(Action action) { Engine.RunOnMainThread(action); }

        static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : IResult
        {
            if (callback != null) Later(() => callback((T)(IResult)result));
        }

        static Result Sent(string what, Dictionary<string, object> answer)
        {
            var raw = "{" + string.Join(",", answer.Select(x => "\"" + x.Key + "\":\"" + x.Value + "\"")) + "}";
            Debug.Log("FB stand-in: " + what + " sent: " + raw);
            return new Result { RawResult = raw, ResultDictionary = answer };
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
            ((List<string>)AccessToken.CurrentAccessToken.Permissions).AddRange(permissions ?? new string[0]);
            Answer(callback, new Result { AccessToken = AccessToken.CurrentAccessToken, RawResult = "{}" });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        // Answers the profile query ("me?fields=...") for the signed-in test user and a photo upload ("me/photos",
        // with its link); nothing else.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            if (method == HttpMethod.POST && query == "me/photos" && IsLoggedIn)
            {
                var id = TestUserId + "_" + ++ids;
                Answer(callback, Sent("photo upload", new Dictionary<string, object> { { "id", id }, { "link", "local-test://photo/" + id } }));
                return;
            }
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
            if (!IsLoggedIn) { Answer(callback, Cancelled("app request")); return; }
            Answer(callback, Sent("app request", new Dictionary<string, object> { { "request", ++ids }, { "to", string.Join(",", to ?? new[] { TestFriendId }) } }));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Answer(callback, Sent("feed share", new Dictionary<string, object> { { "postId", TestUserId + "_" + ++ids } }));
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            Debug.Log("FB stand-in: LogPurchase(" + logPurchase + " " + currency + ") written to the log only");
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Answer(callback, Sent("app invite", new Dictionary<string, object> { { "didComplete", "true" } }));
            }
        }
    }
}
