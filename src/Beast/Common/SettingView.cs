/*
 * Settings popup. It forwards each music or sound switch change to its mediator callback through
 * TryCall, and hides itself when the close button is clicked.
 */
using System;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class SettingView : PopupView
    {
        [SerializeField]
        private SwitchButton musicSB;

        [SerializeField]
        private SwitchButton soundSB;

        [SerializeField]
        private Button closeBtn;

        /// <summary>
        /// Set by the mediator; receives the new music switch value.
        /// </summary>
        public Action<bool> OnMusicSwitch;

        public Action<bool> OnSoundSwitch;

        protected override void Awake()
        {
            base.Awake();
            AddEventListener();
        }

        private void AddEventListener()
        {
            musicSB.onValueChanged += (bool x) => OnMusicSwitch.TryCall(x);
            soundSB.onValueChanged += (bool x) => OnSoundSwitch.TryCall(x);
            closeBtn.onClick.AddListener(OnClose);
        }

        public void SetMusic(bool value)
        {
            musicSB.IsOn = value;
        }

        public void SetSound(bool value)
        {
            soundSB.IsOn = value;
        }

        private void OnClose()
        {
            Hide(null, true);
        }
    }
}
