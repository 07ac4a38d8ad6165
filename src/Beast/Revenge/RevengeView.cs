/*
 * Popup with two list views, one for running revenge challenges and one for finished ones. The
 * mediator hands it boxed row data, and the close button hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NSUListView;
using Beast.Unity.UI;
using Beast.Utils;

namespace Beast.Revenge
{
    /// <summary>
    ///  复仇挑战界面
    /// </summary>
    public class RevengeView : PopupView
    {
        [SerializeField] Button closeBtn;
        [SerializeField] public IUListView revangeListView;
        [SerializeField] public IUListView revangeCompleteListView;

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() => Hide());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            closeBtn.onClick.RemoveListener(() => Hide());
        }

        public void SetChallengeRecords(List<object> list)
        {
            
            // SetData is only used for the first fill; later refreshes call UpdateData on the list
            // directly from the mediator.
            revangeListView.SetData(list);
            
        }
        

        public void SetCompleteRecords(List<object> list)
        {
            revangeCompleteListView.SetData(list);
        }


    }


}
