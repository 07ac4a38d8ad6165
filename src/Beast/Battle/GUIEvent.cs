/*
 * Two GUI events: SuperClick (0) and UpdateSuper (1).
 */
namespace Beast.Battle
{
	public enum GUIEvent
	{
		SuperClick,

		UpdateSuper
	}
}
