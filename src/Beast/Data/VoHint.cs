/*
 * Hint record: a hint id and an amount.
 */
namespace Beast.Data
{
	public class VoHint : AbstractPropUser
	{
		public int hintId;
		public int amount;
	}
}
