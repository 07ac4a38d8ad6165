/*
 * Popup showing a hero after levelling: name, card, experience progress, attack and hp with their
 * gains, and a max-level marker. It hides itself two seconds after each enable.
 */
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Reinforcement
{
    /**
     * 英雄升级结果弹出界面
     */
    public class HeroLevelUpResultView : PopupView
    {

        [SerializeField]
        ProgressBar expPb;
        [SerializeField]
        Text maxTxt;
        [SerializeField]
        Text nameTxt;
        [SerializeField]
        Text atkTxt;
        [SerializeField]
        Text atkAddTxt;
        [SerializeField]
        Text hpTxt;
        [SerializeField]
        Text hpAddTxt;
        [SerializeField]
        GameObject heroCardGO;

        HeroCard heroCard;

        const float DELAY = 2f;

        /// <summary>
        /// Runs on every activation, so each reopening starts a fresh two-second timer.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(DelayHide());
        }

        protected override void Awake()
        {
            base.Awake();
            heroCard = new HeroCard(heroCardGO);
        }

        System.Collections.IEnumerator DelayHide()
        {
            yield return new WaitForSeconds(DELAY);
            Hide();
        }

        /// <summary>
        /// slot is handed to the card unchanged; the mediator passes -1.
        /// </summary>
        public void SetHero(VoUserHero vo, int slot = -1)
        {
            nameTxt.text = vo.name.i18n();
            heroCard.Refresh(vo.itemId, vo.star, vo.level, vo.evolveCount, slot);
            SetExp(vo.GetProgress());
            nameTxt.text = vo.name.i18n();
            atkTxt.text = vo.atk.ToString();
            hpTxt.text = vo.hp.ToString();
            // The max-level marker follows the hero's IsMaxLevel result.
            SetMax(vo.IsMaxLevel());
        }

        public void SetMax(bool value)
        {
            maxTxt.gameObject.SetActive(value);
        }

        public void SetExp(float value)
        {
            expPb.SetValue(value);
        }

        /// <summary>
        /// The gain is hidden when zero or negative; going from 120 to 135 attack shows +15.
        /// </summary>
        public void SetAtkAdd(int add)
        {
            atkAddTxt.gameObject.SetActive(add > 0);
            atkAddTxt.text = "+" + add;
        }

        public void SetHpAdd(int add)
        {
            hpAddTxt.gameObject.SetActive(add > 0);
            hpAddTxt.text = "+" + add;
        }
    }
}
