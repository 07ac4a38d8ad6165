/*
 * The Incubator scene's context: the egg reveal view and its mediator.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.IncubatorReward
{
	public class IncubatorRewardContext : Context
	{
		public IncubatorRewardContext(MonoBehaviour view) : base(view)
		{
		}

		protected override void mapBindings()
		{
			base.mapBindings();
			mediationBinder.Bind<IncubatorRewardView>().To<IncubatorRewardViewMediator>();
		}
	}
}
