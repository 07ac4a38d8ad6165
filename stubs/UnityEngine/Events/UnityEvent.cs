// Stand-in for the Unity engine's events (UnityEngine.Events): UnityAction delegates and UnityEvent
// with 0..2 arguments, holding runtime listeners only. Invoke calls the listeners present when it starts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		readonly List<Delegate> calls = new List<Delegate>();

		protected void Add(Delegate call) { if (call != null) calls.Add(call); }
		protected void Remove(Delegate call) { calls.RemoveAll(c => c.Equals(call)); }
		protected Delegate[] Calls() { return calls.ToArray(); }
		public void RemoveAllListeners() { calls.Clear(); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (UnityAction c in Calls()) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls()) c(arg0); }
	}

	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in Calls()) c(arg0, arg1); }
	}
}
