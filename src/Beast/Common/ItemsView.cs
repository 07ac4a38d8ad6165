/*
 * Popup that holds the avatar pagination with OK and close buttons. The close button hides it with
 * a tween.
 */
using System;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    internal class ItemsView : PopupView
    {
        public Pagination pn;

        public Button closeBtn;

        public Button okBtn;

        public Action<int> OnListClick;

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() => {
                this.Hide(null, true);
            });
        }
        
        /// <summary>
        /// Drops the close handler added in Awake.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            closeBtn.onClick.RemoveAllListeners();
        }
    }
}
