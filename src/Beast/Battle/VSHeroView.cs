/*
 * Shows the two fighting heroes and the floating numbers. A hero arrives by instantiating a
 * resource prefab chosen by item id into container 0 (self) or 1 (opponent), then slides from a
 * fixed offset to the container origin. Each hero is tracked in ctrlMap by hero id, and selfCtrl
 * and opponentCtrl hold each side's latest arrival. Leaving removes the hero from the map, plays
 * its death, slides it back and hides it. Attack, damage and heal text is emitted with per-side
 * style codes, and damage also tints the body red and shakes it. Ready plays READY, then GO!, then
 * fires readyGo.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Battle
{
    public class VSHeroView : Beast.MVC.View
    {
        private const float HERO_COME_SHOW_TIME_JUST_FOR_NOW = 0.8f;

        private const float HERO_LEAVE_SHOW_TIME_JUST_FOR_NOW = 0.5f;

        /// <summary>
        /// Local position in the container where heroes start their entry and end their exit.
        /// </summary>
        private Vector3 READY_POS_JUST_FOR_NOW = new Vector3
        {
            x = -4f,
            y = 3f,
            z = 0,
        };

        [SerializeField]
        private DamageEmitor damageEmitor;

        [SerializeField]
        private DamageEmitor attackEmitor;

        [SerializeField]
        private List<Transform> containers = new List<Transform>();

        /// <summary>
        /// Keyed by hero id alone, not by side.
        /// </summary>
        private Dictionary<int, HeroAniCtrl> ctrlMap = new Dictionary<int, HeroAniCtrl>();

        public readonly UnityEvent readyGo = new UnityEvent();

        private HeroAniCtrl selfCtrl;

        private HeroAniCtrl opponentCtrl;

        private const int REDAY_STYLE = 4;

        private const int DAMGE_SELF_STYLE = 1;

        private const int DAMAGE_OPPONENT_STYLE = 2;

        private const int HEAL_SELF_STYLE = 5;

        private const int HEAL_OPPONENT_STYLE = 6;

        public VSHeroView()
        {
        }

        public void Ready()
        {
            ShowReadyGoDelay(2);
        }

        /// <summary>
        /// With 2 it shows "READY"; its callback calls again with 1, which shows "GO!"; that
        /// callback calls with 0, which fires readyGo. The pre-decrement changes the captured value
        /// before passing it on.
        /// </summary>
        private void ShowReadyGoDelay(int seconds)
        {
            if (seconds == 0)
            {
                readyGo.Invoke();
                return;
            }

            damageEmitor.Produce(REDAY_STYLE, seconds == 2 ? "READY" : "GO!", () => { ShowReadyGoDelay(--seconds); });
        }

        public void HeroCome(bool isSelf, int heroID, int itemId)
        {
            var container = containers[isSelf ? 0 : 1];

            var obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Res.HeroActionAni(itemId)), container);

            HeroAniCtrl ctrl = obj.AddComponent<HeroAniCtrl>();

            // The chained assignment replaces this side's current controller with the new hero.
            var inputHeroAni = isSelf ? selfCtrl = ctrl : opponentCtrl = ctrl;


            var heroContainer = ctrl.gameObject.transform;
            heroContainer.SetParent(container);
            // Position and scale are set after parenting, so the hero starts at the ready offset
            // at unit scale.
            heroContainer.localPosition = READY_POS_JUST_FOR_NOW;
            heroContainer.localScale = Vector3.one;

            // An id that is already mapped has its old object hidden and removed first, because
            // Dictionary.Add throws on a duplicate key.
            if (this.ctrlMap.ContainsKey(heroID))
            {

                ctrlMap[heroID].gameObject.SetActive(false);
                ctrlMap.Remove(heroID);
                Debug.LogWarning("THERE IS AN ERROR NEED TO BE FIXED");
            }

            heroContainer.DOLocalMove(Vector3.zero, HERO_COME_SHOW_TIME_JUST_FOR_NOW);
            this.ctrlMap.Add(heroID, ctrl);
        }

        /// <summary>
        /// Only plays the hit animation; the hero stays in the map.
        /// </summary>
        public void HeroDie(bool isSelf, int heroID)
        {
            if (ctrlMap.ContainsKey(heroID))
            {
                var ctrl = ctrlMap[heroID];
                ctrl.Beated();
            }
        }

        /// <summary>
        /// The id is dropped from the map at once, before the exit tween ends; unknown ids are
        /// ignored.
        /// </summary>
        public void HeroLeave(bool isSelf, int heroID)
        {
            if (ctrlMap.ContainsKey(heroID))
            {
                var ctrl = ctrlMap[heroID];
                ctrlMap.Remove(heroID);
                ctrl.Die();
                ctrl.gameObject.transform.DOLocalMove(READY_POS_JUST_FOR_NOW, HERO_LEAVE_SHOW_TIME_JUST_FOR_NOW).OnComplete(() =>
                {
                    ctrl.gameObject.SetActive(false);
                });
            }
        }

        /// <summary>
        /// Uses the same style codes as damage and passes the callback on to the emitter.
        /// </summary>
        public void MakeAttack(bool isSelf, string value, Action callback = null)
        {
            attackEmitor.Produce(
                isSelf ? DAMGE_SELF_STYLE : DAMAGE_OPPONENT_STYLE,
                value,
                callback);

            var ctrl = isSelf ? selfCtrl : opponentCtrl;
            if (ctrl != null)
            {
                ctrl.Attack();
            }
        }

        /// <summary>
        /// The callback runs at once and only when this side has a controller; the emitter gets no
        /// callback. The hero needs a child named "body" with a SpriteRenderer. After a 0.2 s
        /// shake, the colour goes back to white and the scale back to one.
        /// </summary>
        public void MakeDamage(bool isSelf, string value, Action callback = null)
        {
            damageEmitor.Produce(
                isSelf ? DAMGE_SELF_STYLE : DAMAGE_OPPONENT_STYLE,
                value, null);

            var ctrl = isSelf ? selfCtrl : opponentCtrl;
            if (ctrl != null)
            {
                ctrl.Beated();

                if (callback != null)
                {
                    callback();
                }

                var body = ctrl.transform.Find("body");
                body.GetComponent<SpriteRenderer>().color = Color.red;

                ctrl.gameObject.transform.DOShakeScale(0.2f, 0.3f, 5, 30).OnComplete(() =>
                {
                    var b = ctrl.transform.Find("body");
                    b.GetComponent<SpriteRenderer>().color = new Color { r = 1, g = 1, b = 1, a = 1 };
                    ctrl.gameObject.transform.localScale = Vector3.one;
                });
            }
        }

        /// <summary>
        /// Shows only the heal text, in style 5 or 6, with no hero animation.
        /// </summary>
        public void MakeHeal(bool isSelf, string value, Action callback = null)
        {
            damageEmitor.Produce(
                    isSelf ? HEAL_SELF_STYLE : HEAL_OPPONENT_STYLE,
                    value,
                    null);
        }
    }
}
