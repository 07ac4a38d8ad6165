/*
 * Creates a HomeContext for this view when the object loads.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Home
{
	public class HomeBootstrap : ContextView
	{
		void Awake()
		{
			// Unity calls Awake once, before any Start method.
			context = new HomeContext(this);
		}
	}
}
