/*
 * Turns a vertical drag into a jump. When a drag ends, the vertical distance from press to release
 * decides whether onJumpPre or onJumpNext fires.
 */
using Beast.MVC;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Beast.Home
{
    public class WorldTouchView : View, IEndDragHandler
    {
        public UnityEngine.Events.UnityEvent onJumpNext;
        public UnityEngine.Events.UnityEvent onJumpPre;

        private const float length = 30;


        public void OnEndDrag(PointerEventData eventData)
        {
            // Example: a press at y=100 and a release at y=140 gives 40 > 30, so onJumpPre fires.
            // A release at y=60 gives -40, so onJumpNext fires. Moves of 30 units or less fire
            // nothing.
            float offsetY = eventData.position.y - eventData.pressPosition.y;
            if (offsetY > length)
            {
                onJumpPre.Invoke();
            }
            else if (offsetY < -length)
            {
                onJumpNext.Invoke();
            }
        }
    }
}
