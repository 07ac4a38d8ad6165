// Stand-in for StrangeIoC's event dispatcher: keyed events with an optional payload, delivered at once
// and in listener order to no-argument and IEvent callbacks; removal by delegate equality.
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
	public interface IDispatcher
	{
		void Dispatch(object eventType);
		void Dispatch(object eventType, object data);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public delegate void EmptyCallback();
	public delegate void EventCallback(IEvent payload);

	public interface IEvent
	{
		object type { get; }
		object target { get; }
		object data { get; }
	}

	public interface IEventDispatcher : strange.extensions.dispatcher.api.IDispatcher
	{
		void AddListener(object evt, EmptyCallback callback);
		void AddListener(object evt, EventCallback callback);
		void RemoveListener(object evt, EmptyCallback callback);
		void RemoveListener(object evt, EventCallback callback);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	public class DispatchedEvent : IEvent
	{
		public object type { get; set; }
		public object target { get; set; }
		public object data { get; set; }
	}

	public class EventDispatcher : IEventDispatcher
	{
		readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();
		// Set by the owning context: runs the bound commands of an event before the listeners.
		internal Action<IEvent> commands;
		// Set by the owning context: takes over bridged events (returns true) to deliver them in every context.
		internal Func<IEvent, bool> bridge;

		public void AddListener(object evt, EmptyCallback callback) { Add(evt, callback); }
		public void AddListener(object evt, EventCallback callback) { Add(evt, callback); }
		public void RemoveListener(object evt, EmptyCallback callback) { Remove(evt, callback); }
		public void RemoveListener(object evt, EventCallback callback) { Remove(evt, callback); }

		void Add(object evt, Delegate callback)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(evt, out list)) listeners[evt] = list = new List<Delegate>();
			if (!list.Contains(callback)) list.Add(callback);
		}

		void Remove(object evt, Delegate callback)
		{
			List<Delegate> list;
			if (listeners.TryGetValue(evt, out list)) list.Remove(callback);
		}

		public void Dispatch(object eventType) { Dispatch(eventType, null); }

		public void Dispatch(object eventType, object data)
		{
			IEvent e = new DispatchedEvent { type = eventType, target = this, data = data };
			if (bridge != null && bridge(e)) return;
			Deliver(e);
		}

		internal void Deliver(IEvent e)
		{
			if (commands != null) commands(e);
			List<Delegate> list;
			if (!listeners.TryGetValue(e.type, out list)) return;
			foreach (Delegate d in list.ToArray())
			{
				if (!list.Contains(d)) continue; // removed by an earlier listener of this dispatch
				EmptyCallback empty = d as EmptyCallback;
				if (empty != null) empty();
				else ((EventCallback)d)(e);
			}
		}
	}
}
