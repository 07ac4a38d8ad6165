/*
 * Popup for upgrading a hero. SetHero shows current values with every next field equal to the
 * current one, and SetTryUpgrade then overwrites the next fields with a preview. The ok button is
 * relayed through OnOk, the close button hides the popup, and both listeners are removed in
 * OnDestroy.
 */
using System;
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Reinforcement
{
    /**
     * 英雄强化界面
     */
    public class HeroUpgradeView : PopupView
    {
        public Pagination pn;
        public Button okBtn;
        public Image heroImage;
        public Text nameTxt;
        public Image starImage;
        public Text levelTxt;
        public Text levelnextTxt;
        public Text expAddTxt;
        public ProgressBar progressBar;
        public Text atkTxt;
        public Text atknextTxt;
        public Text hpTxt;
        public Text hpnextTxt;
        public Image costImage;
        public Text costTxt;
        public Text evolveTime;
        public Text nextEvolveTime;
        public Button closeBtn;
        public Action OnOk;
        HeroCard heroCard;
        public GameObject heroCardGO;
        protected override void Awake()
        {
            base.Awake();
            heroCard = new HeroCard(heroCardGO);
            okBtn.onClick.AddListener(() =>
            {
                OnOk.TryCall();
            });
            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
        }

        /// <summary>
        /// Removes the listeners added in Awake.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            okBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.RemoveAllListeners();
        }

        public void SetHero(VoUserHero vo, int slot = -1)
        {
            nameTxt.text = vo.name.i18n();
            // Current and next start equal, with zero cost and zero experience, until a preview
            // arrives.
            levelTxt.text = levelnextTxt.text = "Lv. " + vo.level;
            progressBar.SetValue(vo.GetProgress());
            atkTxt.text = atknextTxt.text = vo.atk.ToString();
            hpTxt.text = hpnextTxt.text = vo.hp.ToString();
            costTxt.text = "button.cost.together".i18n(0);
            expAddTxt.text = "0";
            evolveTime.text = vo.evolveCount.ToString();
            nextEvolveTime.text = vo.evolveCount.ToString();
            // slot defaults to -1 and is handed to the card unchanged.
            heroCard.Refresh(vo.itemId, vo.star, vo.level, vo.evolveCount, slot);


        }

        /// <summary>
        /// heroEvloveCount is the current evolve count and Evolvetime the added count. Their sum is
        /// shown as next: 1 and 2 show 3.
        /// </summary>
        public void SetTryUpgrade(int costId, int costCount, int expAdd, float progress, int level, int heroEvloveCount, int Evolvetime, int nextatk, int nexthp)
        {
            levelnextTxt.text = "Lv. " + level;
            progressBar.SetValue(progressBar.Value, progress);
            expAddTxt.text = expAdd.ToString();
            costTxt.text = "button.cost.together".i18n(costCount);
            evolveTime.text = heroEvloveCount.ToString();
            int plusLevel = heroEvloveCount + Evolvetime;
            nextEvolveTime.text = plusLevel.ToString();
            atknextTxt.text = nextatk.ToString();
            hpnextTxt.text = nexthp.ToString();
        }
    }
}
