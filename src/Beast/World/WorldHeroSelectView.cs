/*
 * Popup view for choosing a world hero. It shows a paged hero list, the chosen hero's card and
 * details, skill texts, a cooldown lock marker and add and remove buttons. Add and remove clicks
 * go out through the OnAdd and OnRemove callbacks, and close just hides the popup. SetSelectedHero
 * hides both buttons, so SetRemoveable has to run after it for one of them to show.
 */
using UnityEngine;
using Beast.Common;
using Beast.Unity.UI;
using System;
using Beast.Data;
using UnityEngine.UI;
using Beast.i18n;
using System.Collections.Generic;
using Beast.Utils;

namespace Beast.World
{
    public class WorldHeroSelectView : PopupView
    {
        public GameObject heroSummaryGO;
        public GameObject heroCardGo;
        public Pagination pn;

        public Button addBtn;
        public Button removeBtn;
        public Button closeBtn;
        public Text skillTxt;
        public Text skillDes1Txt;
        public Text skillDes2Txt;

        public GameObject lockGo;

        public Text selectedHeroName;

        private HeroCard heroCard;
        public HeroDetail heroDetail;

        public Action OnAdd;
        public Action OnRemove;

        protected override void Awake()
        {
            base.Awake();

            // The card wrapper is built in Awake, so SetSelectedHero relies on Awake having run.
            heroCard = new HeroCard(heroCardGo);

            removeBtn.onClick.AddListener(() =>
            {
                // TryCall is used so a click with no subscriber does nothing.
                OnRemove.TryCall();
            });

            addBtn.onClick.AddListener(() =>
            {
                OnAdd.TryCall();
            });

            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
        }

        public void SetSelectedHero(VoUserHero vo)
        {
            ResetView();
            if (vo != null)
            {
                heroDetail.SetData(vo);
                heroDetail.gameObject.SetActive(true);

                selectedHeroName.text = vo.name.i18n();

                heroCard.Refresh(vo, -1);
                heroCard.gameObject.SetActive(true);
            }
            else
            {
                // With no hero the card is hidden and the details stay hidden from ResetView, but
                // the name text keeps its previous value.
                heroCard.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 重置界面显示
        /// </summary>
        private void ResetView()
        {
            removeBtn.gameObject.SetActive(false);
            addBtn.gameObject.SetActive(false);
            heroDetail.gameObject.SetActive(false);
        }

        public void SetHeroes(List<object> list)
        {
            pn.Initialized(list, 0);
        }

        public void SetRemoveable(bool value)
        {
            removeBtn.gameObject.SetActive(value);
            // Shows exactly one of the two buttons: remove when the hero can be taken off, add
            // otherwise.
            addBtn.gameObject.SetActive(!value);
        }

        public void SetHeroCD(bool value)
        {
            lockGo.SetActive(value);
        }

        public void SetSkills(string name1, string name2, string condition, string effect1, string effect2)
        {
            // name2 must not be null. When it is empty only the first name is shown; otherwise "A"
            // and "B" become "A,B" after translation.
            if (name2.Length > 0)
            {
                skillTxt.text = name1.i18n() + "," + name2.i18n();
            }
            else
            {
                skillTxt.text = name1.i18n();
            }
            skillDes1Txt.text = condition.i18n();
            // The two effect texts are joined with no separator.
            skillDes2Txt.text = effect1.i18n() + effect2.i18n();
        }
    }
}
