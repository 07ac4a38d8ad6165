/*
 * Base of the popup panels. Show opens the panel through PopupManager, under its current parent
 * (the Canvas when it has none), and the popup transform plays the opening tween. Hide hands it
 * back to PopupManager, which tweens it out and keeps the instance for the next Popup; with tween
 * false it is closed at once. The callback runs once the call has been made.
 */
using System;
using Beast.Managers;
using Beast.MVC;

namespace Beast.Unity.UI
{
    public abstract class PopupView : View
    {
        public override void Show(Action callback = null, bool tween = true)
        {
            PopupManager.Instance.Popup(gameObject, transform.parent);
            callback.TryCall();
        }

        public override void Hide(Action callback = null, bool tween = true)
        {
            PopupManager.Instance.Hide(gameObject);
            if (!tween)
            {
                gameObject.SetActive(false);
            }
            callback.TryCall();
        }
    }
}
