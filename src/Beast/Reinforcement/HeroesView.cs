using UnityEngine;
using UnityEngine.UI;
using Beast.Unity.UI;

namespace Beast.Reinforcement
{
    public class HeroesView : PopupView
    {
        public Common.Pagination pn;
        public Button closeBtn;
        public Button okBtn;

        public HeroesView()
            : base()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() =>
                {
                    Hide(null, true);
                });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            closeBtn.onClick.RemoveAllListeners();
        }



    }
}
