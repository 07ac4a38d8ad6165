/*
 * Creates a SplashContext for this view when the Splash scene loads.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Splash
{
	public class SplashBootstrap : ContextView
	{
		void Awake()
		{
			context = new SplashContext(this);
		}
	}
}
