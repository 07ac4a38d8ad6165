/*
 * Shows a tip popup when ShowTip arrives on the view's dispatcher. The payload dictionary supplies
 * the message and an OnOk callback, which runs after the popup hides. The popup starts hidden at
 * registration.
 */
using System.Collections.Generic;
using Beast.Data;
using Beast.Login;
using Beast.MVC;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    
    class TipMediator : Mediator
    {
        [Inject]
        public TipView view { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            view.gameObject.SetActive(false);
            view.dispatcher.AddListener(GlobalEvent.ShowTip, OnShowTip);
        }

        private void OnShowTip(object param)
        {
            // The payload must be a dictionary that holds both the message and OnOk keys; OnOk may
            // be null.
            var data = param as Dictionary<string, object>;

            view.OnOk = () => {
                view.gameObject.SetActive(false);
                if (data["OnOk"] != null)
                    (data["OnOk"] as System.Action)?.TryCall();
            };
            view.Show();
            view.SetMessage((string)data["message"]);
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }
    }
}
