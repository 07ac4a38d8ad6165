/*
 * Animates popups with DOTween. Popup brings the GameObject to the front of its siblings, grows
 * its child named by TWEEN_WINDOW_NAME from zero scale with a short shake, and fades the root
 * Graphic to half opacity. Hide fades and shrinks them, then deactivates the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Beast.Managers
{
    public class DefaultPopupTransform : IPopupTransform
    {
        /// <summary>
        /// The child's name is looked up directly under the popup root; the times are in seconds.
        /// </summary>
        const string TWEEN_WINDOW_NAME = "content";
        const float TWEEN_WINDOW_SCALE_TIME = 0.08f;
        const float TWEEN_FADE_BG_TIME = 0.10f;
        const float TWEEN_FADE_BG_VALUE = 0.5f;

        public DefaultPopupTransform()
        {
        }

        public void Popup(GameObject go)
        {
            go.SetActive(true);
            go.transform.SetAsLastSibling();

            var eTransform = go.transform.Find(TWEEN_WINDOW_NAME);
            var eBg = go.GetComponent<Graphic>();

            if (eTransform != null)
            {
                eTransform.localScale = Vector2.zero;
                eTransform.DOScale(Vector2.one, TWEEN_WINDOW_SCALE_TIME).OnComplete(() =>
                {
                    eTransform.DOShakeScale(TWEEN_FADE_BG_TIME, 0.05f, 1, 5, true);
                });
            }

            if (eBg != null)
            {
                // Color.clear also sets RGB to zero, and DOFade tweens only alpha, so the backdrop
                // ends black at 0.5 alpha.
                eBg.color = Color.clear;
                eBg.DOFade(TWEEN_FADE_BG_VALUE, TWEEN_FADE_BG_TIME);
            }
        }

        public void Hide(GameObject go)
        {
            var eTransform = go.transform.Find(TWEEN_WINDOW_NAME);
            var eBg = go.GetComponent<Graphic>();

            if (eBg != null)
            {
                // This fade runs for TWEEN_FADE_BG_VALUE, i.e. 0.5 seconds, while the 0.08-second
                // scale-out below deactivates the object.
                eBg.DOFade(0f, TWEEN_FADE_BG_VALUE);
            }

            if (eTransform != null)
            {
                eTransform.DOScale(Vector2.zero, TWEEN_WINDOW_SCALE_TIME).OnComplete(() =>
                {
                    go.SetActive(false);
                });
            }
            else
            {
                // With no content child, the popup is hidden at once.
                go.SetActive(false);
            }
        }
    }
}
