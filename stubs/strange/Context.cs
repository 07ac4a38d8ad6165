// Stand-in for StrangeIoC's contexts: a context owns an injector, an event dispatcher, a command
// binder and a mediation binder; it starts with core components, then mapBindings, postBindings and
// Launch. Contexts share, through the first context's bridge, the cross-context bindings, one
// cross-context dispatcher and the bridged event keys, which every living context receives.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.framework.api;

namespace strange.framework.api
{
	public interface IBinder
	{
		object Bind(object key);
	}
}

namespace strange.extensions.context.api
{
	public enum ContextKeys { CONTEXT_DISPATCHER, CROSS_CONTEXT_DISPATCHER }

	[Flags]
	public enum ContextStartupFlags { AUTOMATIC = 0, MANUAL_MAPPING = 1, MANUAL_LAUNCH = 2 }

	public interface IContext
	{
		void AddView(object view);
		void RemoveView(object view);
		void OnRemove();
	}
}

namespace strange.extensions.context.impl
{
	public class ContextView : MonoBehaviour
	{
		public IContext context { get; set; }

		// The context goes with its view: its views are removed (their mediators get OnRemove) before the
		// views under this object hear of their own destruction.
		protected virtual void OnDestroy()
		{
			IContext c = context;
			context = null;
			if (c != null) c.OnRemove();
		}
	}

	public class Context : IContext
	{
		public static IContext firstContext;

		public Context() {}
		public Context(object view) : this(view, ContextStartupFlags.AUTOMATIC) {}
		public Context(object view, bool autoMapping) : this(view, autoMapping ? ContextStartupFlags.AUTOMATIC : ContextStartupFlags.MANUAL_MAPPING) {}

		public Context(object view, ContextStartupFlags flags)
		{
			if (firstContext == null) firstContext = this;
			if ((flags & ContextStartupFlags.MANUAL_MAPPING) == 0) Start((flags & ContextStartupFlags.MANUAL_LAUNCH) == 0);
		}

		public virtual void Start(bool launch = true)
		{
			instantiateCoreComponents();
			addCoreComponents();
			mapBindings();
			postBindings();
			if (launch) Launch();
		}

		protected virtual void instantiateCoreComponents() {}
		protected virtual void addCoreComponents() {}
		protected virtual void mapBindings() {}
		protected virtual void postBindings() {}
		public virtual void Launch() {}
		public virtual void AddView(object view) {}
		public virtual void RemoveView(object view) {}

		public virtual void OnRemove()
		{
			if (firstContext == this) firstContext = null;
		}
	}

	// Shared by every context: cross-context bindings, the cross-context dispatcher, the bridged keys.
	public class CrossContextBridge : IBinder
	{
		readonly HashSet<object> keys = new HashSet<object>();
		internal readonly Dictionary<(Type, object), InjectionBinding> bindings = new Dictionary<(Type, object), InjectionBinding>();
		internal readonly EventDispatcher dispatcher = new EventDispatcher();
		internal readonly List<MVCSContext> contexts = new List<MVCSContext>();

		public CrossContextBridge() { dispatcher.bridge = Deliver; }

		public object Bind(object key) { keys.Add(key); return key; }

		// A bridged event goes to the cross-context dispatcher's listeners and to every context once.
		internal bool Deliver(IEvent e)
		{
			if (!keys.Contains(e.type)) return false;
			dispatcher.Deliver(e);
			foreach (MVCSContext c in contexts.ToArray()) c.eventDispatcher.Deliver(e);
			return true;
		}
	}

	public class CrossContext : Context
	{
		internal CrossContextBridge bridge;
		internal InjectionBinder injector;

		public CrossContext() {}
		public CrossContext(object view) : base(view) {}
		public CrossContext(object view, ContextStartupFlags flags) : base(view, flags) {}
		public CrossContext(object view, bool autoMapping) : base(view, autoMapping) {}

		public IInjectionBinder injectionBinder { get { return injector; } }
		public IBinder crossContextBridge { get { return bridge; } }

		protected override void instantiateCoreComponents()
		{
			base.instantiateCoreComponents();
			CrossContext first = firstContext as CrossContext;
			bridge = first != null && first != this && first.bridge != null ? first.bridge : new CrossContextBridge();
			injector = new InjectionBinder(bridge.bindings);
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			if (!bridge.bindings.ContainsKey((typeof(IEventDispatcher), ContextKeys.CROSS_CONTEXT_DISPATCHER)))
				injector.Bind<IEventDispatcher>().ToValue(bridge.dispatcher).ToName(ContextKeys.CROSS_CONTEXT_DISPATCHER).CrossContext();
		}
	}

	public class MVCSContext : CrossContext
	{
		internal EventDispatcher eventDispatcher;
		CommandBinder commands;
		MediationBinder mediations;

		public MVCSContext() {}
		public MVCSContext(object view) : base(view) {}
		public MVCSContext(object view, ContextStartupFlags flags) : base(view, flags) {}
		public MVCSContext(object view, bool autoMapping) : base(view, autoMapping) {}

		public IEventDispatcher dispatcher { get { return eventDispatcher; } }
		public ICommandBinder commandBinder { get { return commands; } }
		public IMediationBinder mediationBinder { get { return mediations; } }

		protected override void instantiateCoreComponents()
		{
			base.instantiateCoreComponents();
			eventDispatcher = new EventDispatcher();
			commands = new CommandBinder(injector);
			mediations = new MediationBinder(injector);
			eventDispatcher.commands = commands.ReactTo;
			eventDispatcher.bridge = bridge.Deliver;
			bridge.contexts.Add(this);
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injector.Bind<IEventDispatcher>().ToValue(eventDispatcher).ToName(ContextKeys.CONTEXT_DISPATCHER);
		}

		public override void AddView(object view) { mediations.Add((MonoBehaviour)view); }
		public override void RemoveView(object view) { mediations.Remove((MonoBehaviour)view); }

		public override void OnRemove()
		{
			base.OnRemove();
			if (bridge != null) bridge.contexts.Remove(this);
			if (mediations != null) foreach (MonoBehaviour view in mediations.Views) RemoveView(view);
		}
	}
}
