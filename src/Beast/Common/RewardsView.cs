/*
 * Reward popup with a fixed set of reward slots and a confirm button. Its mediator listens to
 * onShow and onConfirm. onShow fires both when the object is enabled and when Show is called.
 */
using System;
using System.Collections.Generic;
using Beast.Data;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Common
{
    public class RewardsView : PopupView
    {
        [SerializeField]
        private List<RewardRender> rewardItems;

        [SerializeField]
        private Button confirmBtn;

        public UnityEvent onShow;

        public UnityEvent onConfirm;

        protected override void Awake()
        {
            base.Awake();
            confirmBtn.onClick.AddListener(() =>
            {
                onConfirm.Invoke();
            });

            ResetView();
        }

        void OnEnable()
        {
            onShow.Invoke();
        }

        public override void Show(Action callback = null, bool tween = true)
        {
            base.Show(callback, tween);
            onShow.Invoke();
        }

        public void ResetView()
        {
            rewardItems.ForEach(x => x.gameObject.SetActive(false));
        }

        /// <summary>
        /// Hides all slots, then fills the first min(slots, items) of them in order. Filled slots
        /// are centred on x = 0 and spaced 160 apart: with three items they sit at -160, 0 and 160.
        /// </summary>
        public void SetRewards(List<ShowItemData> list)
        {
            ResetView();
            if (list != null)
            {
                for (int i = 0; i < Math.Min(rewardItems.Count, list.Count); i++)
                {
                    var item = rewardItems[i];
                    item.gameObject.SetActive(true);
                    item.gameObject.transform.localPosition = new Vector2(-80 * (list.Count - 1) + 160 * i, item.gameObject.transform.localPosition.y);
                    item.SetData(list[i]);
                }
            }
        }
    }
}
