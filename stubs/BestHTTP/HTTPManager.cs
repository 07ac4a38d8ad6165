// Stand-in for the BestHTTP client library: HTTPManager, HTTPRequest, HTTPResponse and the
// heartbeat manager. Requests go out for real through System.Net.Http on a background task; a
// request starts on the frame after SendRequest (so fields set right after it go with it) and its
// callback runs on the engine's main thread. Only what src/ calls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Post }

    // Finished means a response came back, whatever its status; the others are failures.
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string Message { get; internal set; }
        public byte[] Data { get; internal set; }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }
    }

    public class HTTPRequest
    {
        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public HTTPRequestStates State { get; internal set; }
        public HTTPResponse Response { get; internal set; }
        public Exception Exception { get; internal set; }
        internal List<KeyValuePair<string, string>> fields;
        internal CancellationTokenSource cancel;

        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = method;
            Callback = callback;
        }

        // The form's fields go out url-encoded in the body.
        public void SetFields(WWWForm form)
        {
            fields = new List<KeyValuePair<string, string>>(form.fields);
        }

        public HTTPRequest Send() { return HTTPManager.SendRequest(this); }
    }

    public static class HTTPManager
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(20) })
        {
            Timeout = TimeSpan.FromSeconds(60)
        };
        static readonly List<HTTPRequest> queue = new List<HTTPRequest>();
        static Runner runner;

        public static bool KeepAliveDefaultValue { get; set; } = true;
        public static bool IsCachingDisabled { get; set; }
        public static bool UseAlternateSSLDefaultValue { get; set; }
        public static BestHTTP.Extensions.HeartbeatManager Heartbeats { get; } = new BestHTTP.Extensions.HeartbeatManager();

        public static void Setup()
        {
            if (runner == null)
            {
                var go = new GameObject("[HTTPManager]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
        }

        public static HTTPRequest SendRequest(string url, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            return SendRequest(new HTTPRequest(new Uri(url), method, callback));
        }

        // Queues the request (again, for a retry); it starts on the next frame.
        public static HTTPRequest SendRequest(HTTPRequest request)
        {
            Setup();
            if (request.cancel != null) request.cancel.Cancel();
            request.cancel = new CancellationTokenSource();
            request.State = HTTPRequestStates.Queued;
            request.Response = null;
            request.Exception = null;
            if (!queue.Contains(request)) queue.Add(request);
            return request;
        }

        // Drops a queued or running request; its callback never comes.
        public static void RemoveFromQueue(HTTPRequest request)
        {
            queue.Remove(request);
            if (request.cancel != null) request.cancel.Cancel();
            request.State = HTTPRequestStates.Aborted;
        }

        static void Start(HTTPRequest req)
        {
            var cancel = req.cancel;
            var msg = new HttpRequestMessage(req.MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, req.Uri);
            if (req.fields != null) msg.Content = new FormUrlEncodedContent(req.fields);
            msg.Headers.ConnectionClose = !KeepAliveDefaultValue;
            req.State = HTTPRequestStates.Processing;
            Task.Run(async () =>
            {
                HTTPResponse resp = null;
                var state = HTTPRequestStates.Finished;
                Exception error = null;
                try
                {
                    using (var r = await client.SendAsync(msg, cancel.Token))
                        resp = new HTTPResponse
                        {
                            StatusCode = (int)r.StatusCode,
                            Message = r.ReasonPhrase,
                            Data = await r.Content.ReadAsByteArrayAsync()
                        };
                }
                catch (OperationCanceledException e) { state = HTTPRequestStates.TimedOut; error = e; }
                catch (Exception e) { state = HTTPRequestStates.Error; error = e; }
                Engine.RunOnMainThread(() =>
                {
                    if (cancel.IsCancellationRequested) return; // removed or sent again meanwhile
                    req.State = state;
                    req.Response = resp;
                    req.Exception = error;
                    if (req.Callback != null) req.Callback(req, resp);
                });
            });
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                var started = queue.ToArray();
                queue.Clear();
                foreach (var req in started) Start(req);
                Heartbeats.Tick(TimeSpan.FromSeconds(Time.deltaTime));
            }
        }
    }
}

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }

    // Ticks its subscribers once per frame with the frame's time.
    public sealed class HeartbeatManager
    {
        readonly List<IHeartbeat> heartbeats = new List<IHeartbeat>();

        public void Subscribe(IHeartbeat heartbeat)
        {
            if (!heartbeats.Contains(heartbeat)) heartbeats.Add(heartbeat);
        }

        internal void Tick(TimeSpan dif)
        {
            foreach (var h in heartbeats.ToArray()) h.OnHeartbeatUpdate(dif);
        }
    }
}
