using Beast.MVC;

namespace Beast.Splash
{
	public class SplashContainerMediator : Mediator
	{
		[Inject]
		public SplashContainerView view { get; set; }

		[Inject]
		public SplashModel model { get; set; }

		public override void OnRegister()
		{
			var path = model.SplashView;
			if (path != null) view.AddSplash(path);
			view.After(model.Seconds, model.LoadTarget);
		}
	}
}
