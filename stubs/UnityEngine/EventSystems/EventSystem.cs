// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): UIBehaviour, the pointer and
// drag handler interfaces, PointerEventData, RaycastResult, EventSystem.current.RaycastAll (every active
// Graphic with raycastTarget on, topmost = last in tree order first; no geometry) and ExecuteEvents.Execute.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position, pressPosition;
		public RaycastResult pointerCurrentRaycast;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;

		/// <summary>The enabled event system; one is made on first use when the scene has none.</summary>
		public static EventSystem current
		{
			get { if (!s_Current) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>(); return s_Current; }
			set { s_Current = value; }
		}

		void OnEnable() { s_Current = this; }

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (var root in Engine.Roots.ToArray())
				foreach (var g in root.GetComponentsInChildren<UI.Graphic>())
					if (g.enabled && g.raycastTarget) raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
			raycastResults.Reverse();
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);

		/// <summary>Calls functor on each active and enabled T of target; true when there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (!target) return false;
			var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
			foreach (var h in handlers) functor(h, eventData);
			return handlers.Length > 0;
		}
	}
}
