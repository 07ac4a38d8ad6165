/*
 * Turns swipes over its object into page changes on the linked Pagination, and passes short taps
 * through to what lies beneath. On end drag, movement of more than 30 along the chosen axis moves
 * back or forward one page. A click that moved less than 30 on both axes is re-sent to raycast
 * hits behind it. The empty begin and drag handlers still matter, because the event system routes
 * drag events only to objects that handle them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Beast.Common
{
	public class PaginationDrager : MonoBehaviour , IPointerClickHandler ,IDragHandler ,IBeginDragHandler ,IEndDragHandler
	{
		[SerializeField]
		private Pagination pn;
        /// <summary>
        /// Distance in screen pixels, shared by the click and swipe tests.
        /// </summary>
        private const float length = 30f;
        [SerializeField]
        private Direct direct = Direct.Horizontal;
		public void OnPointerClick(PointerEventData eventData)
		{
            // The click passes on only when the changes in x and in y are both under 30.
            var dx = eventData.position.x - eventData.pressPosition.x;
            var dy = eventData.position.y - eventData.pressPosition.y;

            if (Mathf.Abs(dx) < length && Mathf.Abs(dy) < length)
            {// 没有滚动
                this.PassEvent(eventData, ExecuteEvents.pointerClickHandler);
            }
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			
		}
		public void OnDrag(PointerEventData eventData)
		{
			
		}
		public void OnEndDrag(PointerEventData eventData)
		{
            if (this.direct == Direct.Horizontal)
            {
                var dx = eventData.position.x - eventData.pressPosition.x;
                // A drag right of more than 30 goes to the previous page, and a drag left goes to
                // the next; moves of 30 or less do nothing. From x 500 to 420 gives -80, so
                // JumpNext runs.
                if (dx > length)
                {// 左
                    pn.JumpPrev();
                }
                else if (dx < -length)
                {// 右
                    pn.JumpNext();
                }
            }
            else
            {
                // Screen y grows upward, so an upward drag of more than 30 goes back a page and a
                // downward drag goes forward.
                var dy = eventData.position.y - eventData.pressPosition.y;
                if (dy > length)
                {//  上
                    pn.JumpPrev();
                }
                else if (dy < -length)
                {//  下
                    pn.JumpNext();
                }
            }
        }
        /// <summary>
        /// Raycasts everything under the pointer and sends the event to the first four hits,
        /// skipping the object the pointer currently hits, so the click reaches what lies under the
        /// swipe area.
        /// </summary>
        public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
        {
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, results);
            GameObject current = data.pointerCurrentRaycast.gameObject;
            // The event system sorts the results front to back, so the cap keeps the nearest hits.
            for (int i = 0; i < 4 && i < results.Count; i++)
            {
                if (current != results[i].gameObject)
                {
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                }
            }
        }

    }
}
