/*
 * A view with select buttons, a select label, a found label and a hero grid list. Clicking button
 * i shows i, passed through i18n(), in the label and hands i to onSelect via TryCall. SetFound
 * sets the found text.
 */
using System;
using System.Collections.Generic;
using Beast.i18n;
using Beast.MVC;
using Beast.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Hero
{
    public class HeroView : View
    {
        [SerializeField]
        LocaleText selectTxt;

        [SerializeField]
        Text foundTxt;

        [SerializeField]
        List<Button> selectBtns;

        [SerializeField]
        public NSUListView.UGridListView heroListView;

        public Action<int> onSelect;

        protected override void Awake()
        {
            base.Awake();
            for (int i = 0; i < selectBtns.Count; i++)
            { 
                // This copy of i gives each click handler its own index instead of the loop's
                // final value.
                var j = i;
                selectBtns[i].onClick.AddListener(() => {
                                           selectTxt.text = j.ToString().i18n();
                                           onSelect.TryCall(j);
                                       });
            }
        }

        public void SetFound(string str)
        {
            foundTxt.text = str;
        }
    }
}
