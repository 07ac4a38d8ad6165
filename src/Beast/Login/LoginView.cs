/*
 * Exposes the login screen's buttons to a mediator. Awake turns clicks on play, setting and
 * facebook into calls on plain Action fields, and a notice click into the onNotice UnityEvent.
 */
using UnityEngine;
using Beast.MVC;
using UnityEngine.UI;
using Beast.i18n;
using Beast.Common;
using System;
using UnityEngine.Events;


namespace Beast.Login
{
    public class LoginView : View
    {
        public Button playBtn;
        public Button facebookBtn;
        public Button settingBtn;
        public Button noticeBtn;
        public Text logTxt;
        public Button initBtn;
        public Button LoginBtn;
        public Button tutorial1;
        public Button tutorial2;
        public Button tutorial3;
        public Button tutorial4;
        public Button tutorial5;

        /// <summary>
        /// These delegates are invoked without a null check, so each needs a subscriber before its
        /// button is clicked; LoginMediator adds them in OnRegister.
        /// </summary>
        public Action OnPlay;
        public Action OnFacebook;
        public Action OnSetting;


        public UnityEvent onNotice;


        protected override void Awake()
        {
            base.Awake();

            playBtn.onClick.AddListener(() =>
            {
                this.OnPlay();
            });

            settingBtn.onClick.AddListener(() =>
            {
                OnSetting();
            });

            facebookBtn.onClick.AddListener(() =>
            {
                OnFacebook();
            });

            noticeBtn.onClick.AddListener(() =>
            {
                onNotice.Invoke();
            });
        }
    }
}
