/*
 * An empty subclass of Strange's ContextView. View.bubbleToContext looks for this type, so a
 * context root for Beast views must use it.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Beast.MVC
{
	public class ContextView : strange.extensions.context.impl.ContextView
	{
	}
}
