// Stand-in for StrangeIoC's mediation: views (MonoBehaviours) that report to the context above them,
// and mediators bound to view types, added to the view's GameObject, injected and registered when
// the view reaches the context, and told OnRemove when it leaves.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;

namespace strange.extensions.mediation.api
{
	public enum MediationExceptionType { NO_CONTEXT }

	public interface IMediationBinding
	{
		IMediationBinding To<T>() where T : strange.extensions.mediation.impl.Mediator;
		IMediationBinding ToMediator<T>() where T : strange.extensions.mediation.impl.Mediator;
	}

	public interface IMediationBinder
	{
		IMediationBinding Bind<T>();
		object GetBinding(object key);
	}
}

namespace strange.extensions.mediation.impl
{
	public class MediationException : Exception
	{
		public MediationExceptionType type { get; private set; }
		public MediationException(string message, MediationExceptionType type) : base(message) { this.type = type; }
	}

	public class Mediator : MonoBehaviour
	{
		public virtual void OnRegister() {}
		public virtual void OnRemove() {}
	}

	public class EventMediator : Mediator
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class View : MonoBehaviour
	{
		public bool requiresContext { get; set; } = true;
		public bool registeredWithContext { get; set; }

		protected virtual void Awake()
		{
			if (!registeredWithContext) bubbleToContext(this, true, false);
		}

		protected virtual void Start()
		{
			if (!registeredWithContext) bubbleToContext(this, true, true);
		}

		protected virtual void OnDestroy()
		{
			bubbleToContext(this, false, false);
		}

		// Hands the view to the context of the nearest ContextView above it; on the final try a view
		// that needs a context falls back to the first context.
		protected virtual void bubbleToContext(MonoBehaviour view, bool toAdd, bool finalTry)
		{
			for (Transform t = view.transform.parent; t != null; t = t.parent)
			{
				strange.extensions.context.impl.ContextView cv = t.gameObject.GetComponent<strange.extensions.context.impl.ContextView>();
				if (cv == null || cv.context == null) continue;
				if (toAdd) { cv.context.AddView(view); registeredWithContext = true; }
				else cv.context.RemoveView(view);
				return;
			}
			if (!toAdd || !finalTry || !requiresContext) return;
			if (strange.extensions.context.impl.Context.firstContext == null)
				throw new MediationException("A view was added with no context: " + view, MediationExceptionType.NO_CONTEXT);
			strange.extensions.context.impl.Context.firstContext.AddView(view);
			registeredWithContext = true;
		}
	}

	public class EventView : View
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class MediationBinding : IMediationBinding
	{
		internal readonly List<Type> mediators = new List<Type>();
		public IMediationBinding To<T>() where T : Mediator { mediators.Add(typeof(T)); return this; }
		public IMediationBinding ToMediator<T>() where T : Mediator { return To<T>(); }
	}

	public class MediationBinder : IMediationBinder
	{
		readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
		readonly InjectionBinder injector;
		readonly Dictionary<MonoBehaviour, List<Mediator>> mediated = new Dictionary<MonoBehaviour, List<Mediator>>(ReferenceEqualityComparer.Instance);

		public MediationBinder(InjectionBinder injector) { this.injector = injector; }

		public IMediationBinding Bind<T>()
		{
			MediationBinding b;
			if (!bindings.TryGetValue(typeof(T), out b)) bindings[typeof(T)] = b = new MediationBinding();
			return b;
		}

		public object GetBinding(object key)
		{
			MediationBinding b;
			return key is Type && bindings.TryGetValue((Type)key, out b) ? b : null;
		}

		internal void Add(MonoBehaviour view)
		{
			injector.Inject(view);
			MediationBinding b;
			if (!bindings.TryGetValue(view.GetType(), out b)) return;
			List<Mediator> list = new List<Mediator>();
			mediated[view] = list;
			foreach (Type t in b.mediators)
			{
				Mediator m = (Mediator)view.gameObject.AddComponent(t);
				list.Add(m);
				injector.Inject(m, view);
				m.OnRegister();
			}
		}

		internal MonoBehaviour[] Views { get { return new List<MonoBehaviour>(mediated.Keys).ToArray(); } }

		internal void Remove(MonoBehaviour view)
		{
			List<Mediator> list;
			if (!mediated.TryGetValue(view, out list)) return;
			mediated.Remove(view);
			foreach (Mediator m in list) m.OnRemove();
		}
	}
}
