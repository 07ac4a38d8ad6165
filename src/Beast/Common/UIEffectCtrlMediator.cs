/*
 * Relays ten global show and hide effect events from the shared dispatcher to the injected
 * UIEffectCtrl view. Each event has one handler, and that handler calls the matching view method
 * with no arguments. Listeners are attached in OnRegister and detached in OnRemove, so the two
 * lists must stay in step: an event added in one and not removed in the other leaves a handler
 * bound to this mediator. The view must be injected before any event arrives, since every handler
 * dereferences it.
 */
using strange.extensions.mediation.impl;

namespace Beast.Common
{
    public class UIEffectCtrlMediator : Beast.MVC.Mediator
    {
        public UIEffectCtrlMediator()
        {

        }

        /// <summary>
        /// Set by injection; the handlers below call it without a null check.
        /// </summary>
        [Inject]
        public UIEffectCtrl view { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // OnRemove can detach these later because two delegates made from the same instance
            // method on the same object compare equal.
            dispatcher.AddListener(GlobalEvent.ShowBaseUIEffect, ShowBaseUIEffect);
            dispatcher.AddListener(GlobalEvent.HideBaseUIEffect, HideBaseUIEffect);
            dispatcher.AddListener(GlobalEvent.ShowIncubatorViewEffect, ShowIncubatorEffect);
            dispatcher.AddListener(GlobalEvent.HideIncubatorViewEffect, HideIncubatorEffect);
            dispatcher.AddListener(GlobalEvent.ShowStaticViewEffect, ShowStaticViewEffect);
            dispatcher.AddListener(GlobalEvent.HideStaticViewEffect, HideStaticViewEffect);
            dispatcher.AddListener(GlobalEvent.ShowIncubatingEffect, ShowIncubatingEffect);
            dispatcher.AddListener(GlobalEvent.HideIncubatingEffect, HideIncubatingEffect);
            dispatcher.AddListener(GlobalEvent.ShowIncubatedEffect, ShowIncubatedEffect);
            dispatcher.AddListener(GlobalEvent.HideIncubatedEffect, HideIncubatedEffect);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Removes exactly the ten listeners added in OnRegister, so an event added there must
            // also be removed here.
            dispatcher.RemoveListener(GlobalEvent.ShowBaseUIEffect, ShowBaseUIEffect);
            dispatcher.RemoveListener(GlobalEvent.HideBaseUIEffect, HideBaseUIEffect);
            dispatcher.RemoveListener(GlobalEvent.ShowIncubatorViewEffect, ShowIncubatorEffect);
            dispatcher.RemoveListener(GlobalEvent.HideIncubatorViewEffect, HideIncubatorEffect);
            dispatcher.RemoveListener(GlobalEvent.ShowStaticViewEffect, ShowStaticViewEffect);
            dispatcher.RemoveListener(GlobalEvent.HideStaticViewEffect, HideStaticViewEffect);
            dispatcher.RemoveListener(GlobalEvent.ShowIncubatingEffect, ShowIncubatingEffect);
            dispatcher.RemoveListener(GlobalEvent.HideIncubatingEffect, HideIncubatingEffect);
            dispatcher.RemoveListener(GlobalEvent.ShowIncubatedEffect, ShowIncubatedEffect);
            dispatcher.RemoveListener(GlobalEvent.HideIncubatedEffect, HideIncubatedEffect);
        }

        /// <summary>
        /// Each handler forwards straight to the view method of the same name. The IncubatorView
        /// events map to ShowIncubatorEffect and HideIncubatorEffect.
        /// </summary>
        void ShowBaseUIEffect()
        {
            view.ShowBaseUIEffect();
        }
        void HideBaseUIEffect()
        {
            view.HideBaseUIEffect();
        }

        void ShowIncubatorEffect()
        {
            view.ShowIncubatorEffect();
        }
        void HideIncubatorEffect()
        {
            view.HideIncubatorEffect();
        }

        void ShowStaticViewEffect()
        {
            view.ShowStaticViewEffect();
        }
        void HideStaticViewEffect()
        {
            view.HideStaticViewEffect();
        }

        void ShowIncubatingEffect()
        {
            view.ShowIncubatingEffect();
        }
        void HideIncubatingEffect()
        {
            view.HideIncubatingEffect();
        }

        void ShowIncubatedEffect()
        {
            view.ShowIncubatedEffect();
        }
        void HideIncubatedEffect()
        {
            view.HideIncubatedEffect();
        }
    }
}
