using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.promise.api;
using UnityEngine;

namespace Beast.MVC
{
	public class Command : EventCommand
	{
	}
}
