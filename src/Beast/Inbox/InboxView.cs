/*
 * Inbox popup holding the list data source and two buttons. Close hides the popup and then raises
 * close; claim-all only raises claimAll, so the mediator decides whether a request is sent.
 */
using Beast.Unity.UI;
using listview;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

namespace Beast.Inbox
{
    public class InboxView : PopupView
    {
        public ListViewDS listDS;
        [SerializeField]
        private Button closeBtn;

        [SerializeField]
        private Button claimAllBtn;
        public UnityEngine.Events.UnityEvent claimAll;
        public UnityEngine.Events.UnityEvent close;

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() =>
            {
                Hide();
                close.Invoke();
            });
            claimAllBtn.onClick.AddListener(() =>
            {
                claimAll.Invoke();
            });
        }
    }
}
