/*
 * Adds an int updated field to the AbstractProp base fields.
 */
namespace Beast.Data
{
	public abstract class AbstractPropUser : AbstractProp
	{
		public int updated;
	}
}
