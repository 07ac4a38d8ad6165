/*
 * Flag picker popup that exposes its pagination and OK button to FlagsMediator. It wires only the
 * close button itself, hiding on click and clearing that listener on destroy.
 */
using Beast.Unity.UI;
using UnityEngine.UI;

namespace Beast.Common
{
    public class FlagsView : PopupView
    {
        public Pagination pn;
        public Button closeBtn;
        public Button okBtn;

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            closeBtn.onClick.RemoveAllListeners();
        }
    }
}
