/*
 * Popup showing a hero after evolving: card, new level cap, attack, hp, name, gains and combined
 * skill text. It hides itself two seconds after being created.
 */
using System.Collections;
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
    public class HeroReinforceResultView : PopupView
    {

        [SerializeField]
        Text lvlTxt;
        [SerializeField]
        Text lvlAddTxt;
        [SerializeField]
        Text atkTxt;
        [SerializeField]
        Text atkAddTxt;
        [SerializeField]
        Text hpTxt;
        [SerializeField]
        Text hpAddTxt;
        [SerializeField]
        Text skillTxt;
        [SerializeField]
        GameObject heroCardGO;
        [SerializeField]
        Text nameTxt;
        HeroCard heroCard;

        const float DELAY = 2f;

        protected override void Awake()
        {
            base.Awake();
            heroCard = new HeroCard(heroCardGO);
            // Started in Awake, so the timer runs once per instance rather than on every
            // activation.
            StartCoroutine(DelayHide());
        }

        IEnumerator DelayHide()
        {
            yield return new WaitForSeconds(DELAY);
            Hide();
        }

        public void SetHero(VoUserHero vo, int slot = -1)
        {
            heroCard.Refresh(vo.itemId, vo.star, vo.level, vo.evolveCount, slot);
            // The level shown is the level cap, as in the evolve popup.
            lvlTxt.text = vo.maxLevel.ToString();
            atkTxt.text = vo.atk.ToString();
            hpTxt.text = vo.hp.ToString();
            nameTxt.text = vo.name.i18n();
        }

        /// <summary>
        /// The gain is hidden when not positive; a cap going from 40 to 50 shows +10.
        /// </summary>
        public void SetLvlAdd(int add)
        {
            lvlAddTxt.gameObject.SetActive(add > 0);
            lvlAddTxt.text = "+" + add;
        }

        public void SetAtkAdd(int add)
        {
            atkAddTxt.text = "+" + add;
        }

        public void SetHpAdd(int add)
        {
            hpAddTxt.gameObject.SetActive(add > 0);
            hpAddTxt.text = "+" + add;
        }

        /// <summary>
        /// Joins both localized strings with a single space.
        /// </summary>
        public void SetSkill(string des1, string des2)
        {
            skillTxt.text = des1.i18n() + " " + des2.i18n();
        }
    }

}
