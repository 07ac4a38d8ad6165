// Stand-in for StrangeIoC's commands: an event key bound to command types; each dispatch of the key
// makes new commands, injects them (the event, the context's dispatcher and bindings) and runs them.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;

namespace strange.extensions.command.api
{
	public interface ICommandBinding
	{
		ICommandBinding To<T>() where T : strange.extensions.command.impl.Command;
	}

	public interface ICommandBinder
	{
		ICommandBinding Bind(object key);
	}
}

namespace strange.extensions.command.impl
{
	public class Command
	{
		internal CommandBinder binder;

		public virtual void Execute() {}

		// Keeps the command alive after Execute until Release (for commands that finish later).
		public void Retain()
		{
			if (binder != null) binder.retained.Add(this);
		}

		public void Release()
		{
			if (binder != null) binder.retained.Remove(this);
		}
	}

	public class EventCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IEvent evt { get; set; }
	}

	public class CommandBinding : ICommandBinding
	{
		internal readonly List<Type> commands = new List<Type>();
		public ICommandBinding To<T>() where T : Command { commands.Add(typeof(T)); return this; }
	}

	public class CommandBinder : ICommandBinder
	{
		readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();
		readonly InjectionBinder injector;
		internal readonly HashSet<Command> retained = new HashSet<Command>();

		public CommandBinder(InjectionBinder injector) { this.injector = injector; }

		public ICommandBinding Bind(object key)
		{
			CommandBinding b;
			if (!bindings.TryGetValue(key, out b)) bindings[key] = b = new CommandBinding();
			return b;
		}

		internal void ReactTo(IEvent e)
		{
			CommandBinding b;
			if (!bindings.TryGetValue(e.type, out b)) return;
			foreach (Type t in b.commands.ToArray())
			{
				Command c = (Command)Activator.CreateInstance(t);
				c.binder = this;
				injector.Inject(c, e);
				c.Execute();
			}
		}
	}
}
