/*
 * Popup that shows a hero's current and next-evolve stats, the hero to consume, two material
 * counters and the coin cost. It keeps no logic of its own. The mediator fills it through SetInfo,
 * SetInfoNext, SetMaterial1, SetMaterial2, SetCost and SetConsumeHero. Button presses go back out
 * through OnAddHero and onOk, while the close button hides the popup directly.
 */
using System;
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Reinforcement
{
    public class HeroEnhanceView : PopupView
    {
        public Image heroImage;
        public Image starImage;
        public Text nameTxt;
        public Text levelTxt;
        public Text levelnextTxt;
        public Text atkTxt;
        public Text atknextTxt;
        public Text hpTxt;
        public Text hpnextTxt;
        public Text skillTxt;
        public Text skillnextTxt;
        public Text effectTxt;
        public Text effectnextTxt;
        public Image consumeHero;
        public Text costTxt;
        public Image costImage;
        public Image material1Image;
        public Image material2Image;
        public Text material1AmountTxt;
        public Text material2AmountTxt;
        public SwitchButton switchButton1;
        public SwitchButton switchButton2;
        public GameObject material1;
        public GameObject material2;
        public Button addBtn;

        public Button okBtn;
        public Button closeBtn;
        public GameObject heroCardGO;
        /// <summary>
        /// Built from heroCardGO in Awake, so SetInfo can only work after Awake has run.
        /// </summary>
        HeroCard heroCard;

        /// <summary>
        /// Raised by the add slot; the mediator answers it by opening the hero list popup.
        /// </summary>
        public Action OnAddHero;

        public Action onOk;

        protected override void Awake()
        {
            base.Awake();
            heroCard = new HeroCard(heroCardGO);
            // Starts in the empty-slot state: add button visible and consumed-hero image hidden,
            // the same state SetConsumeHero(null) produces.
            addBtn.gameObject.SetActive(true);
            consumeHero.gameObject.SetActive(false);
            addBtn.onClick.AddListener(() =>
            {
                OnAddHero.TryCall();
            });
            okBtn.onClick.AddListener(() =>
            {
                onOk.TryCall();
            });
            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });

        }

        /// <summary>
        /// The level shown is maxLevel, the level cap, not the hero's current level; SetInfoNext
        /// shows the raised cap beside it.
        /// </summary>
        public void SetInfo(VoUserHero vo, string skillName)
        {
            heroCard.Refresh(vo);
            nameTxt.text = vo.name.i18n();
            levelTxt.text = vo.maxLevel.ToString();
            atkTxt.text = vo.atk.ToString();
            hpTxt.text = vo.hp.ToString();
            skillTxt.text = skillName.i18n();
        }
        public void SetSkill(string skillName, string nextSkillName)
        {
            skillTxt.text = skillName.i18n();
            skillnextTxt.text = nextSkillName.i18n();
        }
        public void SetInfoNext(int nextLevel, int nextAtk, int nextHp, string nextSkillName)
        {
            levelnextTxt.text = nextLevel.ToString();
            atknextTxt.text = nextAtk.ToString();
            hpnextTxt.text = nextHp.ToString();
            skillnextTxt.text = nextSkillName.i18n();
        }
        /// <summary>
        /// Non-null shows the chosen hero's image and hides the add button; null restores the add
        /// button.
        /// </summary>
        public void SetConsumeHero(VoUserHero vo)
        {
            if (null != vo)
            {
                consumeHero.LoadAsnyc(Res.Items(vo.image));
                consumeHero.gameObject.SetActive(true);
                addBtn.gameObject.SetActive(false);
            }
            else
            {
                consumeHero.gameObject.SetActive(false);
                addBtn.gameObject.SetActive(true);
            }
        }
        public void SetMaterial1(string icon, int amount, int totalAmount)
        {
            // The switch acts only as an indicator: on once the held amount reaches the required
            // count (5/5 or 7/5 on, 4/5 off). The component is then disabled.
            switchButton1.IsOn = amount >= totalAmount;
            switchButton1.enabled = false;
            material1AmountTxt.text = amount + "/" + totalAmount;
            material1Image.Load(Res.Items(icon));
        }
        /// <summary>
        /// Same as SetMaterial1, for the second material row.
        /// </summary>
        public void SetMaterial2(string icon, int amount, int totalAmount)
        {
            switchButton2.IsOn = amount >= totalAmount;
            switchButton2.enabled = false;
            material2AmountTxt.text = amount + "/" + totalAmount;
            material2Image.Load(Res.Items(icon));
        }
        /// <summary>
        /// The icon comes from an item id, and the amount is formatted into the localized cost
        /// string.
        /// </summary>
        public void SetCost(int itemId, int amount)
        {
            costImage.LoadAsnyc(Res.Items(itemId));
            costTxt.text = "button.cost.together".i18n(amount);
        }
    }
}
