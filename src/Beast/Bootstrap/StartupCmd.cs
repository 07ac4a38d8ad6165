/*
 * Startup command that configures the HTTP service with a base URL and three callbacks, posts the
 * first request, then at once asks for the Login scene. The base URL comes from the BEAST_API_URL
 * environment variable or the fallback, with Application.version put in place of {0}.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections.Generic;
using UnityEngine;
using Beast.Common;
using Beast.MVC;
using Beast.i18n;

namespace Beast.Bootstrap
{
    /// <summary>
    /// 主百分比加载
    /// </summary>
    public class StartupCmd : Command
    {
        [Inject]
        public PlayerPrefsHelper playerPrefsHelper { get; set; }

        [Inject]
        public CfgService conf { get; set; }

        [Inject]
        public HttpService http { get; set; }

        [Inject]
        public BootstrapModel model { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        public override void Execute()
        {
            // setup
            http.Setup(
                     string.Format(Environment.GetEnvironmentVariable("BEAST_API_URL") ?? "https://api.arena-game.example/{0}/action/", Application.version),
                     (url, callback) => {
                         // Error callback: reports HttpError, then shows a Default/Yes/No
                         // notification whose answer reaches the service's callback as true only
                         // when Yes is chosen.
                         dispatcher.Dispatch(GlobalEvent.HttpError);

                         NSBody body = new NSBody();
                         body.style = NSStyle.Default | NSStyle.Yes | NSStyle.No;
                         body.content = "popup.failure.network".i18n();
                         body.callback = (ret) => callback(ret == NSStyle.Yes);
                         dispatcher.Dispatch(GlobalEvent.Notification, body);
                     },
                     (url) => {
                         // Request-start callback: shows loading only for URLs listed in
                         // Protocol.LOCKS; the break keeps a URL listed twice from dispatching
                         // twice.
                         foreach (string lock_api in Protocol.LOCKS)
                             if (url == lock_api)
                             {
                                 dispatcher.Dispatch(GlobalEvent.HttpServiceLoading);

                                 break;
                             }
                     },
                     (url) => {
                         // Request-end callback that mirrors the start one, so locked requests
                         // pair a ShowLoading with a HideLoading.
                         foreach (string lock_api in Protocol.LOCKS)
                             if (url == lock_api)
                             {
                                 dispatcher.Dispatch(GlobalEvent.HttpServiceLoaded);

                                 break;
                             }
                     });

            http.locks.AddRange(Protocol.LOCKS);
            http.Post("01000", null, false)
                .Success(() => {
                    // The bootstrap mediator copies this value into the progress bar on its next
                    // Update.
                    model.Progress = 1;
                    http.locks.AddRange(Protocol.LOCKS);
                });

            Debug.Log("Startup");
            // Runs right after the post is sent, not from Success, so the Login scene is requested
            // without waiting for the response.
            UpdateComplete();
        }

        private void UpdateComplete()
        {
            dispatcher.Dispatch(GlobalEvent.LoadScene, "Login");
        }
    }
}
