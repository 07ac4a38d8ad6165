/*
 * A plain model base that receives the context's event dispatcher through property injection.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Beast.MVC
{
	public class Model
	{
		public Model()
		{
		}

		/// <summary>
		/// The injector fills this after construction, so it is still null inside the constructor.
		/// </summary>
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}
}
