/*
 * Popup holding the friend-hero ListView, which the mediator fills; the close button only hides
 * the popup.
 */
using listview;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Friends
{
    public class FriendHeroView : PopupView
    {
        public ListView list;
        [SerializeField]
        private Button closeBtn;

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
        }
    }
}
