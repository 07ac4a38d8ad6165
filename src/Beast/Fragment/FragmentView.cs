/*
 * Exposes the fragment grid and a set of filter buttons. Each button click sets the label to its
 * index text, localized through i18n, and reports that index through onSelect. FragmenMediator
 * treats the reported index as a star filter, with 0 meaning all shards.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Beast.i18n;

namespace Beast.Fragment
{
    public class FragmentView : Beast.MVC.View
    {

        [SerializeField]
        LocaleText selectTxt;

        [SerializeField]
        List<Button> selectBtns;

        [SerializeField]
        public NSUListView.UGridListView fragmentListView;

        /// <summary>
        /// onSelect stays null until FragmenMediator subscribes to it in OnRegister.
        /// </summary>
        public System.Action<int> onSelect;

        protected override void Awake()
        {
            base.Awake();
            for (int i = 0; i < selectBtns.Count; i++)
            {
                // Copying i into j gives each lambda its own index; capturing the for-loop
                // variable directly would give every lambda the same variable.
                int j = i;
                selectBtns[i].onClick.AddListener(
                    () =>
                    {
                        selectTxt.text = j.ToString().i18n();
                        onSelect.TryCall(j);
                    });
            }
        }
    }
}
