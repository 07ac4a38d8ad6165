/*
 * Sets up the splash scene's bindings: one shared SplashModel instance, and a mediator for each of
 * the container, arena and world splash views.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Splash
{
	public class SplashContext : Context
	{
		public SplashContext(MonoBehaviour view) : base(view){}

		override protected void mapBindings()
		{
			base.mapBindings();
			injectionBinder.Bind<SplashModel>().ToSingleton();
			mediationBinder.Bind<SplashContainerView>().To<SplashContainerMediator>();
			mediationBinder.Bind<ArenaSplashView>().To<ArenaSplashMediator>();
			mediationBinder.Bind<WorldSplashView>().To<WorldSplashMediator>();
		}
	}
}
