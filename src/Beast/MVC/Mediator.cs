/*
 * An empty subclass of Strange's EventMediator that keeps its behaviour unchanged.
 */
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Beast.MVC
{
	public class Mediator : EventMediator
	{
    }
}
