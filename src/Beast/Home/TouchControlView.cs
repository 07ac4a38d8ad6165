/*
 * Swipe area over the home pages: a drag left of more than 30 raises jumpNext, a drag right raises
 * jumpPre. While passLock is set (the mediator sets it on a locked arena page) swipes raise nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Beast.Home
{
    public class TouchControlView : MonoBehaviour, IEndDragHandler
    {
        public UnityEvent jumpNext = new UnityEvent();
        public UnityEvent jumpPre = new UnityEvent();

        public bool passLock { get; set; }

        private const float length = 30;

        public void OnEndDrag(PointerEventData eventData)
        {
            float offsetX = eventData.position.x - eventData.pressPosition.x;
            if (passLock)
            {
                return;
            }
            if (offsetX < -length)
            {
                jumpNext.Invoke();
            }
            else if (offsetX > length)
            {
                jumpPre.Invoke();
            }
        }
    }
}
