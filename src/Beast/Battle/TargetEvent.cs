/*
 * Target events: OnRefresh (0) and OnFinish (1).
 */
namespace Beast.Battle
{
	public enum TargetEvent
	{
		OnRefresh,

		OnFinish
	}
}
