// Stand-in for StrangeIoC's Signal<T>: a typed event with listeners called in order on Dispatch.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	public class Signal<T>
	{
		readonly List<Action<T>> listeners = new List<Action<T>>();

		public void AddListener(Action<T> callback) { if (!listeners.Contains(callback)) listeners.Add(callback); }
		public void RemoveListener(Action<T> callback) { listeners.Remove(callback); }

		public void Dispatch(T value)
		{
			foreach (Action<T> a in listeners.ToArray())
				if (listeners.Contains(a)) a(value);
		}
	}
}
