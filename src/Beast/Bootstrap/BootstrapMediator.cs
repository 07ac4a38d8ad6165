/*
 * Connects the bootstrap screen to its model: each frame it pushes the model's progress into the
 * view's bar, and when the view reports its preloads done it unsubscribes, so the handler runs
 * once, and dispatches Startup. Loading any level destroys this object.
 */
using System;
using Beast.Common;
using Beast.MVC;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Bootstrap
{
    public class BootstrapMediator : Mediator
    {

        [Inject]
        public BootstrapView view { get; set; }

        [Inject]
        public BootstrapModel model { get; set; }

        public override void OnRegister()
        {
            view.onLoaded.AddListener(OnLoaded);
        }

        void OnLoaded()
        {
            view.onLoaded.RemoveListener(OnLoaded);
            dispatcher.Dispatch(GlobalEvent.Startup);
        }

        void OnLevelWasLoaded(int level)
        {
            Destroy(this.gameObject);
        }

        void Update()
        {
            view.SetProgress(model.Progress);
        }
    }
}
