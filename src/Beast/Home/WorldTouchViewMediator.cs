/*
 * Relays the view's two jump events to the global dispatcher as WorldJumpNext and WorldJumpPre,
 * adding the listeners when the mediator registers.
 */
using UnityEngine;
using Beast.MVC;
using Beast.Common;
using strange.extensions.signal.impl;

namespace Beast.Home
{
    public class WorldTouchViewMediator : Mediator
    {
        [Inject]
        public WorldTouchView view { get; set; }
        public override void OnRegister()
        {
            base.OnRegister();
            view.onJumpNext.AddListener(() =>
            {
                dispatcher.Dispatch(GlobalEvent.WorldJumpNext);
            });

            view.onJumpPre.AddListener(() =>
            {
                dispatcher.Dispatch(GlobalEvent.WorldJumpPre);
            });
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // This clears every runtime listener on these events, not only the two added in
            // OnRegister.
            view.onJumpNext.RemoveAllListeners();
            view.onJumpPre.RemoveAllListeners();
        }
    }
}
