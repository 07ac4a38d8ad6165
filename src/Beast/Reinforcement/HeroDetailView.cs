/*
 * Popup showing one hero's card, level, stats, evolution count and skills. Its buttons only raise
 * the onEnhance and onUpgrade events or hide the popup, so the listeners decide what happens next.
 * HeroDetailViewMediator fills the content through SetHero and SetSkills.
 */
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Reinforcement
{
    public class HeroDetailView : PopupView
    {
        public GameObject heroCardGo;
        public Image heroImage;
        public Image starImage;
        public Text slotTxt;
        public Text nameTxt;
        public Text levelTxt;
        public ProgressBar progressBar;
        public Text evolutionTxt;

        public Text atkTxt;
        public Text hpTxt;

        public Text skillTxt;
        public Text skillDes1Txt;
        public Text skillDes2Txt;

        public Button enhanceBtn;
        public Button upgradeBtn;
        public Button closeBtn;

        public UnityEvent onEnhance;
        public UnityEvent onUpgrade;

        private HeroCard heroCard;
        private VoUserHero selectedHero;

        protected override void Awake()
        {
            base.Awake();

            // heroCardGo must contain the child objects that HeroCard looks up by name.
            heroCard = new HeroCard(heroCardGo);
            enhanceBtn.onClick.AddListener(() =>
            {
                onEnhance.Invoke();
            });
            upgradeBtn.onClick.AddListener(() =>
            {
                onUpgrade.Invoke();
            });
            closeBtn.onClick.AddListener(() =>
            {
                Hide(null,true);
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            enhanceBtn.onClick.RemoveAllListeners();
            upgradeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// slot defaults to -1, which hides the team slot label on the card. The level reads like
        /// Lv 3/10 for level 3 of max 10.
        /// </summary>
        public void SetHero(VoUserHero vo, int slot = -1)
        {
            selectedHero = vo;
            heroCard.Refresh(vo.itemId, vo.star, vo.level, vo.evolveCount, slot);
            nameTxt.text = vo.name.i18n();
            levelTxt.text = "Lv " + vo.level + "/" + vo.maxLevel;
            atkTxt.text = vo.atk.ToString();
            hpTxt.text = vo.hp.ToString();
            evolutionTxt.text = vo.evolveCount.ToString();
            progressBar.SetValue(vo.GetProgress(), 0);
        }


        /// <summary>
        /// An empty second name shows only the first skill name; otherwise both names are joined
        /// with two spaces, as are the two effect texts. Every string passes through the i18n
        /// lookup.
        /// </summary>
        public void SetSkills(string name1, string name2, string condition, string effect1, string effect2)
        {
            if (name2.Length > 0)
            {
                skillTxt.text = name1.i18n() + "  " + name2.i18n();
            }
            else
            {
                skillTxt.text = name1.i18n();
            }

            skillDes1Txt.text = condition.i18n();
            skillDes2Txt.text = effect1.i18n() + "  " + effect2.i18n();
        }
    }
}
