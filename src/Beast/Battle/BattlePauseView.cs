/*
 * Pause popup view that exposes music and effect switches and a resume event. The close, resume
 * and quit buttons all just hide the popup. onResume is raised from OnDisable, so it follows
 * whichever button hid the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Beast.MVC;
using Beast.Common;

namespace Beast.Battle
{
    /// <summary>
    /// 游戏中界面
    /// </summary>
    public class BattlePauseView : Unity.UI.PopupView
    {
        public SwitchButton btnMusic = null;
        public SwitchButton btnSfx = null;
        [SerializeField] private Button BtnResume;
        [SerializeField] private Button btnClose;
        public Button btnQuit;

        public readonly UnityEvent onResume = new UnityEvent();

        protected override void Awake()
        {
            base.Awake();
            btnClose.onClick.AddListener(OnClose);
            BtnResume.onClick.AddListener(OnClose);
            btnQuit.onClick.AddListener(OnClose);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            btnClose.onClick.RemoveListener(OnClose);
            BtnResume.onClick.RemoveListener(OnClose);
            btnQuit.onClick.RemoveListener(OnClose);
        }

        public void SetBgm(bool value)
        {
            btnMusic.IsOn = value;
        }

        public void SetSfx(bool value)
        {
            btnSfx.IsOn = value;
        }

        private void OnClose()
        {
            Hide(null,true);
        }

        /// <summary>
        /// Resume is signalled here rather than on a button click, so it fires on every disable of
        /// this component, including the one that follows quit.
        /// </summary>
        private void OnDisable()
        {
            onResume.Invoke();
        }
    }
}
