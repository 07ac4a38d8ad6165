/*
 * An empty subclass of Strange IoC's EventCommand that inherits its behaviour unchanged.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace Beast.MVC
{
	public class Command : EventCommand
	{
	}
}
