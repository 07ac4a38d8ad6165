/*
 * Declares a single event, Condition, with the implicit value 0.
 */
namespace Beast.Battle
{
	public enum CommonEvent
	{
		Condition
	}
}
