/*
 * Pages through globalModel.rewards three at a time in RewardsView. index marks the first reward
 * of the next page. Showing the popup resets index to 0, and confirm shows the next page until all
 * rewards are shown, then hides the popup. For example, 7 rewards give pages 0-2, 3-5 and 6; index
 * then reaches 9, so the next confirm hides.
 */
using System;
using System.Collections.Generic;

namespace Beast.Common
{
    public class RewardsMediator : MVC.Mediator
    {
        [Inject]
        public RewardsView view { get; set; }

        [Inject]
        public GlobalModel globalModel { get; set; }

        [Inject]
        public CfgService cfg { get; set; }

        /// <summary>
        /// Start of the next page to show; InitView advances it by 3 each call.
        /// </summary>
        int index;
        public override void OnRegister()
        {
            base.OnRegister();
            InitView();

            view.onShow.AddListener(() =>
            {
                // RewardsView can raise onShow more than once per opening, from OnEnable and Show.
                // Each call resets to the first page, so the outcome is the same.
                index = 0;
                InitView();
            });

            view.onConfirm.AddListener(() =>
            {
                if (index >= globalModel.rewards.Count)
                {
                    view.Hide(null, true);
                }
                else
                {
                    InitView();
                }
            });
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.onShow.RemoveAllListeners();
            view.onConfirm.RemoveAllListeners();
        }

        private void InitView()
        {
            var rewards = new List<Beast.Data.VoUserItem>();
            // Copies up to three rewards from index, stopping at the end of the list.
            for (int i = index; i < Math.Min(globalModel.rewards.Count, index + 3); i++)
            {
                rewards.Add(globalModel.rewards[i]);
            }

            index = index + 3;
            view.SetRewards(CfgExt.ItemsToRewards(rewards));
        }
    }
}
