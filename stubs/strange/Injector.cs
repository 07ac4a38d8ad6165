// Stand-in for StrangeIoC's injector: bindings by type and name, lazy singletons and fixed values,
// cross-context bindings kept in one registry shared by every context, and property injection of
// the public [Inject] properties of an object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.api
{
	public interface IInjectionBinder
	{
		IInjectionBinding Bind<T>();
		T GetInstance<T>(object name = null);
		void Inject(object target);
	}

	public interface IInjectionBinding
	{
		IInjectionBinding ToSingleton();
		IInjectionBinding ToValue(object value);
		IInjectionBinding ToName(object name);
		IInjectionBinding CrossContext();
	}

	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message) {}
	}
}

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		internal readonly InjectionBinder binder;
		internal readonly Type type;
		internal object name, value;
		internal bool singleton, cross;

		internal InjectionBinding(InjectionBinder binder, Type type) { this.binder = binder; this.type = type; }

		internal Dictionary<(Type, object), InjectionBinding> Registry { get { return cross ? binder.shared : binder.bindings; } }

		public IInjectionBinding ToSingleton() { singleton = true; return this; }
		public IInjectionBinding ToValue(object value) { this.value = value; singleton = true; return this; }

		public IInjectionBinding ToName(object name) { Move(() => this.name = name); return this; }
		public IInjectionBinding CrossContext() { Move(() => cross = true); return this; }

		// Re-files the binding under its new name or in the cross-context registry.
		void Move(Action change)
		{
			InjectionBinding b;
			if (Registry.TryGetValue((type, name), out b) && b == this) Registry.Remove((type, name));
			change();
			Registry[(type, name)] = this;
		}

		// A cross-context singleton is injected by the context that first asks for it (its dispatcher is that context's).
		internal object Resolve(InjectionBinder requester)
		{
			if (value != null) return value;
			object o = Activator.CreateInstance(type, true);
			if (singleton) value = o; // kept before injecting, so singletons that inject each other resolve
			requester.Inject(o);
			return o;
		}
	}

	public class InjectionBinder : IInjectionBinder
	{
		internal readonly Dictionary<(Type, object), InjectionBinding> bindings = new Dictionary<(Type, object), InjectionBinding>();
		// The cross-context registry: the first context's, handed to every later context.
		internal readonly Dictionary<(Type, object), InjectionBinding> shared;
		static readonly Dictionary<Type, (PropertyInfo, object)[]> targets = new Dictionary<Type, (PropertyInfo, object)[]>();

		public InjectionBinder(Dictionary<(Type, object), InjectionBinding> shared) { this.shared = shared; }

		public IInjectionBinding Bind<T>()
		{
			InjectionBinding b = new InjectionBinding(this, typeof(T));
			bindings[(b.type, null)] = b;
			return b;
		}

		public T GetInstance<T>(object name = null) { return (T)GetInstance(typeof(T), name); }

		public object GetInstance(Type type, object name)
		{
			InjectionBinding b;
			if (!bindings.TryGetValue((type, name), out b) && !shared.TryGetValue((type, name), out b))
				throw new InjectionException("No binding for " + type + (name == null ? "" : " named " + name));
			return b.Resolve(this);
		}

		public void Inject(object target) { Inject(target, null); }

		// Fills target's [Inject] properties; an unnamed one whose type takes `local` (the event of a
		// command, the view of a mediator) gets `local`.
		public void Inject(object target, object local)
		{
			(PropertyInfo, object)[] props;
			Type t = target.GetType();
			lock (targets)
				if (!targets.TryGetValue(t, out props))
					targets[t] = props = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
						.Where(p => p.CanWrite && p.IsDefined(typeof(InjectAttribute), true))
						.Select(p => (p, p.GetCustomAttribute<InjectAttribute>(true).name)).ToArray();
			foreach (var (p, name) in props)
			{
				object v = name == null && local != null && p.PropertyType.IsInstanceOfType(local) ? local : GetInstance(p.PropertyType, name);
				p.SetValue(target, v);
			}
		}
	}
}
