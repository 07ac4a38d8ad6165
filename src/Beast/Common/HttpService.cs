/*
 * Sends form requests to one base URL, queuing ordinary ones behind a connection limit and sending
 * priority ones at once. Each finished response goes to callbacks keyed by pid, the last path
 * segment of the request URL. Send starts the request and returns the once-register that was built
 * over the success and error maps, now keyed to that pid. OnRequestFinish removes the request from
 * the in-flight list and hands failures to onError with a retry continuation. Successful text is
 * parsed as JSON and passed to guards, then to the pid callbacks, then to hocks. Setup must run
 * before any send, and Disconnect cancels pending requests and voids older retries.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using BestHTTP.Extensions;
using System.Collections;
using Beast.Unity;
using BestHTTP;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace Beast.Common
{
    public sealed class HttpService : IHeartbeat
    {
        /// <summary>
        /// Receives the pid and a continuation: calling it with true resends the same request, and
        /// calling it with false fires the error callbacks for that pid.
        /// </summary>
        private Action<string, Action<bool>> onError;
        private Action<string> onStart;
        private Action<string> onEnd;
        /// <summary>
        /// Optional filter on the raw response text; when it is set and returns false, no callback
        /// runs and nothing is removed from the maps.
        /// </summary>
        private Func<string, bool> responseCheck;
        private CallbackOnceRegister callbackRegister;

        /// <summary>
        /// Run on every parsed response, before the pid-specific success callbacks.
        /// </summary>
        public readonly HashSet<Action<JsonData>> guards = new HashSet<Action<JsonData>>();
        /// <summary>
        /// Run on every parsed response, after the pid callbacks have fired.
        /// </summary>
        public readonly HashSet<Action<JsonData>> hocks = new HashSet<Action<JsonData>>();
        public readonly List<string> locks = new List<string>();
        public readonly HttpCallbackMap<string, JsonData> success = new HttpCallbackMap<string, JsonData>();
        public readonly HttpCallbackMap<string, HTTPRequest> error = new HttpCallbackMap<string, HTTPRequest>();

        public bool logEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// Compared against the in-flight count by HasIdleConnection; priority requests never wait
        /// on it.
        /// </summary>
        private int _maxQueueConnections = 1;
        public int maxQueueConnections
        {
            get { return _maxQueueConnections; }
            set { _maxQueueConnections = value; }
        }

        public HttpService()
        {
            callbackRegister = new CallbackOnceRegister(success, error);
        }

        private string url = string.Empty;
        public void Setup(string url, Action<string, Action<bool>> onError = null, Action<string> onStart = null, Action<string> onEnd = null)
        {
            // These settings go on the global HTTPManager, so they apply to every request it
            // sends, not only to this service's.
            HTTPManager.Setup();
            HTTPManager.KeepAliveDefaultValue = false;
            HTTPManager.IsCachingDisabled = false;
            HTTPManager.UseAlternateSSLDefaultValue = true;
            HTTPManager.Heartbeats.Subscribe(this);
            this.url = url;
            // A missing handler falls back to a log line, so DoSend and OnRequestFinish can call
            // all three without null checks.
            this.onError = onError ?? delegate(string x, Action<bool> y)
            {
                UnityEngine.Debug.Log("onError/" + x);
            };
            this.onStart = onStart ?? delegate(string x)
            {
                UnityEngine.Debug.Log("onStart/" + x);
            };
            this.onEnd = onEnd ?? delegate(string x)
            {
                UnityEngine.Debug.Log("onEnd/" + x);
            };
        }

        public void OnHeartbeatUpdate(TimeSpan dif)
        {
        }

        public ICallbackOnceRegister Post(string pid, WWWForm data = null, bool priority = false)
        {
            return Send(pid, HTTPMethods.Post, data, priority);
        }

        public ICallbackOnceRegister Get(string pid, WWWForm data = null, bool priority = false)
        {
            return Send(pid, HTTPMethods.Get, data, priority);
        }

        public ICallbackOnceRegister Send(string pid, HTTPMethods method, WWWForm data, bool priority)
        {
            DoSend(pid, method, data, priority);
            // The register is keyed to pid only after DoSend has started the request.
            return callbackRegister.SetKey(pid);
        }

        private void DoSend(string pid, HTTPMethods method, WWWForm data, bool priority = false)
        {
            // onStart is called without a check, so this throws unless Setup has run.
            onStart(pid);
            // Priority requests are sent at once and count toward requests, which delays queued
            // ones, but they never wait themselves.
            if (priority)
            {
                var req = HTTPManager.SendRequest(url + pid, method, OnRequestFinish);
                if (data != null)
                {
                    req.SetFields(data);
                }
                requests.Add(req);
            }
            else
            {
                MonoSingleton<UnityMainThread>.Instance
                    .StartCoroutine(_QueueSend(pid, method, data));
            }
        }

        private bool HasIdleConnection()
        {
            // The check is less-than-or-equal, so with the default limit of 1 it is true while
            // zero or one request is in flight.
            return requests.Count <= maxQueueConnections;
        }

        private IEnumerator _QueueSend(string pid, HTTPMethods method, WWWForm data)
        {
            // WaitUntil re-checks the condition each frame. The coroutine runs on the
            // UnityMainThread singleton, so this service needs no MonoBehaviour of its own.
            yield return new WaitUntil(HasIdleConnection);
            var req = HTTPManager.SendRequest(url + pid, method, OnRequestFinish);
            if (data != null)
            {
                req.SetFields(data);
            }
            requests.Add(req);
        }

        public bool isOpen
        {
            get;
            set;
        }

        /// <summary>
        /// Removing every request and clearing the list means a late finish callback finds nothing
        /// to remove and is ignored. Bumping token turns retry continuations captured before this
        /// call into errors.
        /// </summary>
        public void Disconnect()
        {
            isOpen = false;
            requests.ForEach(delegate(BestHTTP.HTTPRequest x)
            {
                HTTPManager.RemoveFromQueue(x);
            });

            requests.Clear();
            ++token;
        }

        private List<HTTPRequest> requests = new List<HTTPRequest>();

        private void Resend(HTTPRequest req)
        {
            req.Send();
        }

        
        private float token = 1;
        private void OnRequestFinish(HTTPRequest originalRequest, HTTPResponse response)
        {
            var uri = originalRequest.Uri;
            // Example: a base URL ending in /api/ with pid login gives the LocalPath /api/login
            // and the pid login; any query string is not part of LocalPath.
            var pid = System.IO.Path.GetFileName(uri.LocalPath);
            // Only requests that are still tracked are handled; a request dropped by Disconnect
            // yields false here.
            var removed = requests.Remove(originalRequest);
            // Captured so that a retry chosen after a Disconnect becomes an error instead of a
            // resend.
            var currentToken = token;
            if (removed && isOpen)
            {
                onEnd(pid);
                // Any state other than Finished, such as an error, abort or timeout, counts as a
                // failure. A Finished request takes the success path whatever its HTTP status.
                if (originalRequest.State != HTTPRequestStates.Finished)
                {
                    onError(pid, delegate(bool retry)
                    {
                        if (retry && currentToken == token)
                        {
                            // The same request object is tracked and sent again, so its finish
                            // callback comes back through this method.
                            requests.Add(originalRequest);
                            HTTPManager.SendRequest(originalRequest);
                        }
                        else
                        {
                            // Error callbacks get null instead of the request, and then both maps
                            // drop pid.
                            error.Call(pid, null);
                            error.RemoveOnce(pid);
                            success.RemoveOnce(pid);
                        }
                    });
                    UnityEngine.Debug.LogWarning(string.Format("error-{0}", uri));
                }
                else
                {
                    var text = response.DataAsText;
                    if (logEnabled) UnityEngine.Debug.Log(string.Format("success-{0}-{1}-...etc", uri, text));
                    if (responseCheck == null || responseCheck(text))
                    {
                        JsonData dat = null;
                        try
                        {
                            dat = JsonMapper.ToObject(text);
                        }
                        catch
                        {
                            // Unparsable text goes to onError with a continuation that ignores its
                            // argument, so no retry happens from here.
                            onError(pid, delegate(bool x)
                            {
                            });
                            error.RemoveOnce(pid);
                            success.RemoveOnce(pid);
                            return;
                        }
                        // Guards run first, so they see the response before any pid callback.
                        foreach (var item in guards)
                        {
                            item(dat);
                        }
                        success.Call(pid, dat);
                        success.RemoveOnce(pid);
                        error.RemoveOnce(pid);
                        foreach (var item in hocks)
                        {
                            item(dat);
                        }
                    }
                }
            }
        }
    }
}
