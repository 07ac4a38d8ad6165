/*
 * Popup for choosing a hero: a paged list, a card and detail panel for the selected hero, its cost
 * and skill texts, and add, remove and optional unlock buttons raised as OnAdd, OnRemove and
 * OnUnlockHero. A controller calls SetSelectedHero first, since its Reset hides the buttons and
 * the detail panel. SetRemoveable and SetHeroCD then choose which buttons show.
 */
using System;
using System.Collections.Generic;
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class HeroSelectView : PopupView
    {
        public GameObject heroSummaryGO;

        public GameObject heroDetailGO;

        public GameObject heroCardGO;

        public Pagination pn;

        public Button addBtn;

        public Button removeBtn;

        public Button closeBtn;

        public Button unlockHeroBtn;

        public Image costImage;

        public Text costNumTxt;

        public Text heroNameText;

        public Text skillTxt;

        public Text skillDes1Txt;

        public Text skillDes2Txt;

        private HeroCard heroCard;

        private HeroDetail heroDetail;

        public Action OnAdd;

        public Action OnRemove;

        public Action OnUnlockHero;

        protected override void Awake()
        {
            base.Awake();
            // HeroCard is constructed around the GameObject, while HeroDetail is fetched as a
            // component.
            heroCard = new HeroCard(heroCardGO);
            heroDetail = heroDetailGO.GetComponent<HeroDetail>();
            removeBtn.onClick.AddListener(() =>
            {
                // Add and remove both close the popup before raising their callback; unlock leaves
                // it open.
                Hide();
                OnRemove.TryCall();
            });
            addBtn.onClick.AddListener(() =>
            {
                Hide();
                OnAdd.TryCall();
            });
            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
            if (unlockHeroBtn != null)
            {
                unlockHeroBtn.onClick.AddListener(() =>
                {
                    OnUnlockHero.TryCall();
                });
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            removeBtn.onClick.RemoveAllListeners();
            addBtn.onClick.RemoveAllListeners();
            removeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.RemoveAllListeners();
            if(unlockHeroBtn != null)
            {
                unlockHeroBtn.onClick.RemoveAllListeners();
            }
        }

        public void SetSelectedHero(VoUserHero vo)
        {
            Reset();
            // For a null hero, only the buttons and detail panel are turned off; the name text and
            // card keep their previous content.
            if (vo != null)
            {
                heroNameText.text = vo.name.i18n();
                heroCard.Refresh(vo);
                heroDetail.SetData(vo);
                heroDetail.gameObject.SetActive(true);
            }
        }

        private void Reset()
        {
            removeBtn.gameObject.SetActive(false);
            addBtn.gameObject.SetActive(false);
            heroDetail.gameObject.SetActive(false);
            if (unlockHeroBtn != null)
            {
                unlockHeroBtn.gameObject.SetActive(false);
            }
        }

        public void SetHeroes(List<object> list)
        {
            pn.Initialized(list);
        }

        public void SetRemoveable(bool value)
        {
            removeBtn.gameObject.SetActive(value);
            addBtn.gameObject.SetActive(!value);
        }

        /// <summary>
        /// true shows unlock and disables the add button's component so it ignores clicks while
        /// staying visible; this needs unlockHeroBtn assigned.
        /// </summary>
        public void SetHeroCD(bool value)
        {
            unlockHeroBtn.gameObject.SetActive(value);
            addBtn.enabled = !value;
        }

        public void SetCostObject(string display)
        {
            // Loads the sprite synchronously from Resources at the path Res.Items builds from the
            // key.
            costImage.sprite = Resources.Load<Sprite>(Res.Items(display));
        }

        public void SetCostNum(int num)
        {
            costNumTxt.text = "button.cost.together".i18n(num);
        }

        public void SetSkills(string name1, string name2, string condition, string effect1, string effect2)
        {
            // An empty second name shows only the first; otherwise both are localized and joined
            // by a comma, so names A and B give "A,B".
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
