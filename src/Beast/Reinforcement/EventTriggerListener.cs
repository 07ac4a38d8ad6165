/*
 * Pointer down and up callbacks on any object: Get returns the object's listener, adding one when
 * it has none, and onDown and onUp are called with that object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Beast.Reinforcement
{
    public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public delegate void VoidDelegate(GameObject go);

        public VoidDelegate onDown;
        public VoidDelegate onUp;

        public static EventTriggerListener Get(GameObject go)
        {
            var listener = go.GetComponent<EventTriggerListener>();
            return listener != null ? listener : go.AddComponent<EventTriggerListener>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null) onDown(gameObject);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null) onUp(gameObject);
        }
    }
}
