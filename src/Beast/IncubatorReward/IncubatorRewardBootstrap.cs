/*
 * Creates an IncubatorRewardContext for this view when the Incubator scene loads.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.IncubatorReward
{
	public class IncubatorRewardBootstrap : ContextView
	{
		void Awake()
		{
			context = new IncubatorRewardContext(this);
		}
	}
}
