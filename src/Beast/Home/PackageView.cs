/*
 * Popup view holding the equipment and material grid lists, whose data and click handlers the
 * mediator sets. Its close button hides the popup through PopupView's Hide.
 */
using UnityEngine;
using NSUListView;
using Beast.Common;
using UnityEngine.UI;
using Beast.Unity.UI;
using strange.extensions.signal.impl;

namespace Beast.Home
{
    public class PackageView : PopupView
    {
        public UGridListView equipmentListView;
        public UGridListView materialListView;
        public Button closeBtn;
        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() =>
            {
                Hide(null, true);
            });
        }
    }
}
